using UnityEngine;

/// <summary>
/// The scene's linear fog; LevelSwitcher gives it each level's colour. QualityManager calls
/// UpdateFog after each quality change; quality levels from NoFogQuality on (higher
/// currentQuality is lower quality) draw without fog.
/// </summary>
public class Fog : MonoBehaviour {
	public static Fog Instance;
	
	public float StartDistance = 50;
	public float EndDistance = 300;
	public int NoFogQuality = 6;
	
	// Use this for initialization
	void Start () {
		Instance = this;
		// QualityManager may have changed quality before this Start, so the fog is applied here
		// as well.
		UpdateFog();
	}
	
	public void UpdateFog() {
		RenderSettings.fog = QualityManager.currentQuality < NoFogQuality;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogStartDistance = StartDistance;
		RenderSettings.fogEndDistance = EndDistance;
	}
}
