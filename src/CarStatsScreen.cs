using UnityEngine;

/// <summary>
/// Garage stats panel that slides along x between hideX and showX. Each bar is scaled along x to
/// its value (the CarStats values lie between 0 and 1), so the bars need their pivot at the left
/// end. GripDifference sits behind Grip: with a tire on show it reaches the longer of the two grips
/// and Grip the shorter, so the part that shows is green for a gain and red for a loss.
/// </summary>
public class CarStatsScreen : MonoBehaviour {
	public Transform Engine;
	public Transform Brakes;
	public Transform Suspension;
	public Transform Resistance;
	public Transform Grip;
	public Transform GripDifference;
	
	public float showX;
	public float hideX;
	
	protected Interpolator MoveInterpolator, BarInterpolator;
	protected Transform[] Bars;
	protected float[] FromValues = new float[6];
	protected float[] ToValues = new float[6];
	
	protected float CurrentGrip, ShownGrip;
	protected bool ShowDifference = false;
	
	// Use this for initialization
	void Start () {
		// Show may already have run, so the panel is only put at hideX when nothing has moved it.
		if (MoveInterpolator == null) {
			CreateInterpolators();
			MoveInterpolator.Set(0);
		}
		if (!ShowDifference) {
			GripDifference.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Can run before Start, so the interpolators are created here when needed.
	/// </summary>
	protected void CreateInterpolators() {
		if (MoveInterpolator == null) {
			MoveInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
			MoveInterpolator.OnUpdate = UpdatePosition;
			
			BarInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
			BarInterpolator.OnUpdate = UpdateBars;
			BarInterpolator.OnComplete = UpdateBars;
			
			Bars = new Transform[] {Engine, Brakes, Suspension, Resistance, Grip, GripDifference};
		}
	}
	
	public void Show() {
		CreateInterpolators();
		MoveInterpolator.To(1, 0.5f);
	}
	
	public void Hide() {
		CreateInterpolators();
		MoveInterpolator.To(0, 0.5f);
	}
	
	/// <summary>
	/// Grows the bars to the bus's upgraded values and its fitted tire's grip.
	/// </summary>
	public void UpdateStats(int bus) {
		CurrentGrip = CarStats.GetGrip(bus);
		
		ToValues[0] = CarStats.GetEnginePowerUpgrade(bus);
		ToValues[1] = CarStats.GetBrakeUpgrade(bus);
		ToValues[2] = CarStats.GetSuspensionUpgrade(bus);
		ToValues[3] = CarStats.GetResistanceUpgrade(bus);
		UpdateGrip();
	}
	
	/// <summary>
	/// Shows the grip of the tire on show against the bus's own grip.
	/// </summary>
	public void ShowGripDifference(float grip) {
		ShownGrip = grip;
		ShowDifference = true;
		GripDifference.renderer.enabled = true;
		UpdateGrip();
	}
	
	public void HideGripDifference() {
		ShowDifference = false;
		GripDifference.renderer.enabled = false;
		UpdateGrip();
	}
	
	protected void UpdateGrip() {
		if (ShowDifference) {
			ToValues[4] = Mathf.Min(CurrentGrip, ShownGrip);
			ToValues[5] = Mathf.Max(CurrentGrip, ShownGrip);
			// Green when the tire grips better (or the same), red when it grips worse.
			GripDifference.renderer.material.SetColor("_Color", ShownGrip >= CurrentGrip ? new Color(0.2f, 0.8f, 0.2f, 1) : new Color(0.9f, 0.2f, 0.2f, 1));
		} else {
			ToValues[4] = CurrentGrip;
			ToValues[5] = CurrentGrip;
		}
		
		// Each change grows the bars from where they stand now.
		CreateInterpolators();
		for (int i = 0; i < Bars.Length; i++) {
			FromValues[i] = Bars[i].localScale.x;
		}
		BarInterpolator.value = 0;
		BarInterpolator.To(1, 0.5f);
	}
	
	void UpdateBars(float value) {
		for (int i = 0; i < Bars.Length; i++) {
			float x = Mathf.Clamp01(Mathf.Lerp(FromValues[i], ToValues[i], value));
			Bars[i].localScale = new Vector3(x, Bars[i].localScale.y, Bars[i].localScale.z);
		}
	}
	
	void UpdatePosition(float value) {
		transform.localPosition = new Vector3(Mathf.Lerp(hideX, showX, value), transform.localPosition.y, transform.localPosition.z);
	}
}
