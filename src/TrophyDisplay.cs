using UnityEngine;

/// <summary>
/// Pops up a trophy banner with the level number and slides it in over 0.5 s. It stays up for 2 s
/// of unscaled time, then slides out and deactivates itself. The sun graphic spins at 40 degrees
/// per second throughout, and Instance points to the last display to start.
/// </summary>
public class TrophyDisplay : MonoBehaviour {
	public Transform Sun;
	
	public Material SunMaterial;
	
	public BitmapText Number;
	
	protected Interpolator ShowInterpolator;
	
	public static TrophyDisplay Instance;
	
	protected float time, rotation;
	protected bool shown;

	// Use this for initialization
	void Start () {
		Instance = this;
		
		ShowInterpolator = new Interpolator(Transition.EXPO_EASEOUT);
		ShowInterpolator.OnUpdate = UpdatePosition;
		
		gameObject.SetActive(false);
	}
	
	void UpdatePosition(float value) {
		transform.localPosition = new Vector3(0.0f, -3.0f + 2.57f * value, 0.5f);
		
		SunMaterial.SetColor("_Color", new Color(1, 1, 1, value));
		
		if (value < 0.1f && !shown) {
			gameObject.SetActive(false);
		}
	}
	
	public void Show() {
		// Addition runs left to right, so LevelNum 4 becomes "5" and is padded to "05".
		string levelText = MainGame.Instance.LevelNum + 1 + string.Empty;
		if (levelText.Length == 1) levelText = "0" + levelText;
		
		Number.Text = levelText;
		
		ShowInterpolator.To(1.0f, 0.5f);
		shown = true;
		time = 0;
		
		gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		rotation += Time.unscaledDeltaTime * 40;
		Sun.transform.localRotation = Quaternion.AngleAxis(rotation, new Vector3(0, 0, 1));
		
		if (shown) {
			time += Time.unscaledDeltaTime;
			
			// Unscaled time lets the countdown run even while the game is paused.
			if (time > 2.0f) {
				ShowInterpolator.To(0.0f, 0.5f);
				shown = false;
			}
		}
	}
}
