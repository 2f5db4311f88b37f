/*
 * Restores the object's start-time pose and stops its motion on Reset.
 */
using UnityEngine;

public class ResetOnLevelStart : MonoBehaviour {
	protected Vector3 StartPosition;
	protected Quaternion StartRotation;
	
	// Use this for initialization
	void Start () {
		StartPosition = transform.position;
		StartRotation = transform.rotation;
		enabled = false;
	}
	
	public void Reset() {
		// Unity also calls Reset in the editor when a component is reset; this check ignores that
		// call.
		if (Application.isPlaying) {
			if (rigidbody != null) {
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
			}
			transform.rotation = StartRotation;
			transform.position = StartPosition;
		}
	}
}
