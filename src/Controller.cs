using UnityEngine;

/// <summary>
/// On-screen steering knob for touch steering. InputParser sets MouseDown and the finger's id while
/// a finger rests on it; the knob then follows that finger along x, up to Range either side of
/// where it started, and turns with it. Steering is the shown offset as -1 (left) to 1 (right).
/// </summary>
public class Controller : MonoBehaviour {
	public bool MouseDown = false;
	public int Touch;
	
	public float Steering = 0;
	
	/// <summary>
	/// The camera that draws the knob, used to turn the finger's screen position into its place.
	/// </summary>
	public Camera GuiCamera;
	/// <summary>
	/// How far the knob moves from its centre for full lock, in its parent's units.
	/// </summary>
	public float Range = 0.3f;
	
	protected float CentreX;
	protected Interpolator ReleaseInterpolator;
	
	// Use this for initialization
	void Start () {
		CentreX = transform.localPosition.x;
		
		ReleaseInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
		ReleaseInterpolator.OnUpdate = UpdateSteering;
		ReleaseInterpolator.OnComplete = UpdateSteering;
	}
	
	// Update is called once per frame
	void Update () {
		if (!MouseDown) return;
		
		// The finger is looked up by id every frame; once it has lifted (or is gone, e.g. after
		// the control was switched off) the knob springs back to the centre.
		bool held = false;
		foreach (Touch touch in Input.touches) {
			if (touch.fingerId == Touch && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
				held = true;
				
				// Keeps the knob's own depth, so a perspective camera maps the finger onto the
				// knob's plane.
				Vector3 screen = GuiCamera.WorldToScreenPoint(transform.position);
				Vector3 world = GuiCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, screen.z));
				Vector3 local = transform.parent != null ? transform.parent.InverseTransformPoint(world) : world;
				
				ReleaseInterpolator.Stop();
				UpdateSteering(Mathf.Clamp((local.x - CentreX) / Range, -1, 1));
			}
		}
		
		if (!held) {
			MouseDown = false;
			ReleaseInterpolator.value = Steering;
			ReleaseInterpolator.To(0, 0.2f);
		}
	}
	
	/// <summary>
	/// Places and turns the knob for a steering value; full lock turns it 90 degrees, clockwise
	/// for right.
	/// </summary>
	void UpdateSteering(float value) {
		Steering = value;
		transform.localPosition = new Vector3(CentreX + value * Range, transform.localPosition.y, transform.localPosition.z);
		transform.localRotation = Quaternion.AngleAxis(-value * 90, new Vector3(0, 0, 1));
	}
}
