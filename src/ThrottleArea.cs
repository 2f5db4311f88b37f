using UnityEngine;

public class ThrottleArea : MonoBehaviour {
	public static float Value = 0;

	// Use this for initialization
	void Start () {
		// Only the static Value is used, so the component turns itself off.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
