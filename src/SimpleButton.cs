/*
 * Holds click callbacks and optional data for a menu element and animates it. SetStartX and SetToX
 * drive a horizontal slide, and SetSelected fades an optional child named "Selected". Both
 * interpolators are created lazily, in Start or on first use, so the setters also work before
 * Start runs.
 */
using UnityEngine;

public class SimpleButton : MonoBehaviour {
	public delegate void Click();
	public Click OnClick;
	
	public delegate void ClickWithData(object data);
	public ClickWithData OnClickWithData;
	
	/// <summary>
	/// Medals stores an element index here and reads it back as an int.
	/// </summary>
	public object Data;
	
	protected Interpolator MoveInterpolator, SelectedInterpolator;
	protected Transform selectedTransform;
	protected float StartX, ToX;
	protected bool FirstFrame = true;
	
	public void SetStartX(float x) {
		StartX = x;
	}
	
	public void SetToX(float x) {
		ToX = x;
		if (MoveInterpolator == null) {
			MoveInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
			MoveInterpolator.OnUpdate = UpdatePosition;
			MoveInterpolator.OnComplete = Complete;
		}
		
		// Resetting to StartX makes every call replay the full 0.5 s slide from StartX to ToX,
		// even while a slide is already running.
		MoveInterpolator.value = StartX;
		MoveInterpolator.To(ToX, 0.5f);
	}
	
	// Use this for initialization
	void Start () {
		if (SelectedInterpolator == null) {
			SelectedInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
			SelectedInterpolator.OnUpdate = UpdateSelected;
			// Without a "Selected" child, FindChild yields null and the renderer access throws.
			// The catch leaves selectedTransform null, so the fade callbacks skip it.
			try {
				selectedTransform = transform.FindChild("Selected");
				selectedTransform.renderer.enabled = false;
			} catch (System.Exception e) {}
		}
		
		if (MoveInterpolator == null) {
			MoveInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
			MoveInterpolator.OnUpdate = UpdatePosition;
			MoveInterpolator.OnComplete = Complete;
		}
	}
	
	void UpdateSelected(float value) {
		if (selectedTransform != null) {
			// Alpha follows the interpolator, and the renderer is turned off at exactly 0 so a
			// fully faded highlight is hidden.
			selectedTransform.renderer.material.SetColor("_Color", new Color(0, 0, 0, value));
			selectedTransform.renderer.enabled = value > 0;
		}
	}
		
	public void SetSelected(bool selected) {
		if (SelectedInterpolator == null) {
			SelectedInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
			SelectedInterpolator.OnUpdate = UpdateSelected;
			try {
				selectedTransform = transform.FindChild("Selected");
			} catch (System.Exception e) {}
		}
		
		SelectedInterpolator.To(selected ? 1 : 0, 0.2f);
	}
	
	void Complete(float value) {
		UpdatePosition(value);
	}
	
	void UpdatePosition(float value) {
		try {
			transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
		} catch (System.Exception e) {}
	}

	// Update is called once per frame
	void Update () {
		// On the first frame the highlight's alpha is forced to 0 once.
		if (FirstFrame) {
			if (selectedTransform != null) {
				selectedTransform.renderer.material.SetColor("_Color", new Color(0, 0, 0, 0));
			}
			FirstFrame = false;
		}
	}
}
