/*
 * Sets NewPauseMenu.ShowReverse while an object on layer 9 is inside this trigger and clears it
 * when one leaves.
 */
using UnityEngine;

public class ShowReverse : MonoBehaviour {
	protected bool IsReverse;

	// Use this for initialization
	void Start () {
	}

	void OnTriggerEnter(Collider other) {
		Debug.Log(other.gameObject.name);
		if (other.gameObject.layer == 9) {
			NewPauseMenu.ShowReverse = true;
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject.layer == 9) {
			NewPauseMenu.ShowReverse = false;
		}
	}
}
