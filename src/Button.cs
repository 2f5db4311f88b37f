using UnityEngine;

/// <summary>
/// Menu button that slides along y between hideY and showY; InputParser calls OnClick on release.
/// Visible is true from Show until Hide, even while the slide is still running.
/// </summary>
public class Button : MonoBehaviour {
	public delegate void Click();
	public Click OnClick;
	
	public float showY;
	public float hideY;
	
	public bool Visible = false;
	
	protected Interpolator MoveInterpolator;
	
	// Use this for initialization
	void Start () {
		// Show or Hide may already have run (EndScreen.Reset, NewPauseMenu.Start), so the button is
		// only put at hideY when nothing has moved it yet.
		if (MoveInterpolator == null) {
			CreateInterpolator();
			if (!Visible) {
				MoveInterpolator.Set(hideY);
			}
		}
	}
	
	/// <summary>
	/// Can run before Start, so the interpolator is created here when needed.
	/// </summary>
	protected void CreateInterpolator() {
		if (MoveInterpolator == null) {
			MoveInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
			MoveInterpolator.OnUpdate = UpdatePosition;
			MoveInterpolator.OnComplete = UpdatePosition;
		}
	}
	
	/// <summary>
	/// Slides up to showY over 0.5 s from where the button is now; instant jumps there at once.
	/// </summary>
	public void Show(bool instant) {
		Visible = true;
		MoveTo(showY, instant);
	}
	
	/// <summary>
	/// Slides down to hideY over 0.5 s from where the button is now; instant jumps there at once.
	/// </summary>
	public void Hide(bool instant) {
		Visible = false;
		MoveTo(hideY, instant);
	}
	
	protected void MoveTo(float y, bool instant) {
		CreateInterpolator();
		if (instant) {
			MoveInterpolator.Set(y);
		} else {
			// Starts from the current height, which callers may have set directly (EndScreen
			// parks its buttons at y -5).
			MoveInterpolator.To(transform.localPosition.y, y, 0.5f);
		}
	}
	
	void UpdatePosition(float value) {
		transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z);
	}
}
