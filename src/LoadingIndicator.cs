using UnityEngine;

/// <summary>
/// Spinner that keeps turning while timeScale is 0.
/// </summary>
public class LoadingIndicator : MonoBehaviour {

	/// <summary>
	/// Static, so all spinners share one angle and stay in step.
	/// </summary>
	public static float Rotation = 0;
	/// <summary>
	/// The frame that last turned the shared angle, so several spinners turn it once a frame.
	/// </summary>
	protected static int LastFrame = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Skips long frames, such as a load stall, so the spinner does not jump.
		if(Time.unscaledDeltaTime > 0.1f)
			return;
		
		// 120 degrees per second, clockwise because the angle is negated.
		if(LastFrame != Time.frameCount)
			Rotation += Time.unscaledDeltaTime * 120f;
		LastFrame = Time.frameCount;
		transform.localRotation = Quaternion.AngleAxis(-Rotation, new Vector3(0, 0, 1));
	}
}
