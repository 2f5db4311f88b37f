/*
 * Swings a wheel into view: the interpolator's value drives a tilt of up to 60 degrees about local
 * X and a rise in y and z.
 */
using UnityEngine;

public class Wheel : MonoBehaviour {
	protected Interpolator ShowInterpolator;
	
	// Use this for initialization
	void Start () {
		ShowInterpolator = new Interpolator(Transition.QUAD_EASEIN);
		ShowInterpolator.OnUpdate += UpdatePosition;
	}
	
	void UpdatePosition(float value) {
		transform.localRotation = Quaternion.AngleAxis(value * 60.0f, new Vector3(1, 0, 0));
		// Sine works in radians. At value 1, y is about 0.34 and z is about 0.08 + 0.84 = 0.92; at
		// value 0, both are 0.
		transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Sin(value) * 0.4f, Mathf.Sin(Mathf.Clamp(value, 0.0f, 0.4f)) * 0.2f + Mathf.Sin(Mathf.Max(0.0f, (value - 0.4f) / 0.6f)) * 1.0f);
	}
	
	public void Show() {
		ShowInterpolator.To(1.0f, 0.5f);
	}
	
	public void Hide() {
		ShowInterpolator.To(0.0f, 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
