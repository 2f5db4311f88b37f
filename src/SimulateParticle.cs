/*
 * Keeps the particle system animating on real time while timeScale is 0.
 */
using UnityEngine;

public class SimulateParticle : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
		if (Time.timeScale == 0.0f) {
			particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}
}
