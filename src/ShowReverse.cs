using UnityEngine;

public class ShowReverse : MonoBehaviour {
	protected bool IsReverse;

	// Use this for initialization
	void Start () {
	}

	void OnTriggerEnter(Collider c) {
		Debug.Log(c.gameObject.name);
		// Layer 9 is the player bus.
		if (c.gameObject.layer == 9) {
			NewPauseMenu.ShowReverse = true;
		}
	}

	void OnTriggerExit(Collider c) {
		if (c.gameObject.layer == 9) {
			NewPauseMenu.ShowReverse = false;
		}
	}
}
