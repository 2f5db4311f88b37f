/*
 * Snaps the object to a grid of xStep, yStep and zStep while editing in the editor, and removes
 * itself once play mode starts.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoveInSteps : MonoBehaviour {
	public float xStep = 1;
	public float yStep = 1;
	public float zStep = 1;
	
	private void Start () {
		if(Application.isPlaying){
			Destroy(this);
		}
	}

	private void Update () {
		if(!Application.isPlaying){
			Vector3 newPos = new Vector3(Mathf.Round(transform.position.x/xStep)*xStep,Mathf.Round(transform.position.y/yStep)*yStep,Mathf.Round(transform.position.z/zStep)*zStep);
			if(transform.position!=newPos){
				transform.position = newPos;
			}
		}
	}
}
