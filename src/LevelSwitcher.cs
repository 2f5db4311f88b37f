/*
 * Keeps every level of the scene as an inactive object and shows one at a time. Requests go
 * through LevelLoader so the swap happens behind the loading screen, which then calls
 * DoSwitchLevel. That activates the level, sets the light from the level number, resets the game
 * and moves bus and goal zone to the level's markers. CurrentLevel is static, so Start reopens the
 * last level after a scene reload.
 */
using UnityEngine;
using System;

public class LevelSwitcher : MonoBehaviour {
	public static LevelSwitcher Instance;
	public static int CurrentLevel = 18;

	public GameObject[] Levels;
	public GameObject BusObject;
	public GoalZone GoalZoneObject;

	public MainGame MainGameObject;

	public GameObject LoadingBackground;
	public GameObject LoadingLoader;

	protected bool LevelLoaded;
	protected bool Switching;
	protected int SwitchTo;

	public Light DirectionalLight;
	public Camera Camera;

	protected float LoaderAlpha = 1;

	public static void LoadLevel(int level) {
		Instance.SwitchLevel(level);
	}

	void Start() {
		Instance = this;
		foreach (GameObject level in Levels) {
			level.SetActive(false);
		}
		DoSwitchLevel(CurrentLevel);
		
	}

	public void SwitchLevel(int level) {
		LevelLoader.Instance.LoadLevel(level);
	}

	void ChangeLight() {
		// The angle repeats every 30 levels: level 0 gives 0.5 % 1, so 0 degrees, level 15 gives
		// -45, and level 14 gives about 42.
		float angle = -45 + ((CurrentLevel / 30f + 0.5f) % 1f) * 90;
		// Light is brightest at angle 0 and dims toward ±45, held between 0.5 and 0.7.
		float intensity = Mathf.Clamp(0.2f + ((45 - Mathf.Sqrt(Mathf.Pow(angle, 2))) / 45) / 1.4f, 0.5f, 0.7f);
		// At full intensity 0.7 the color is (1, 0.98, 0.7); at 0.5 it is (0.875, 0.7, 0.5).
		float r = Mathf.Clamp(intensity * 1.75f, 0.6f, 1f);
		float g = Mathf.Clamp(intensity * 1.4f, 0.3f, 1f);
		float b = Mathf.Clamp(intensity * 1.0f, 0.2f, 1f);
		DirectionalLight.transform.rotation = Quaternion.AngleAxis(90f + angle * 1.2f, new Vector3(1, 0, 0)) * Quaternion.AngleAxis(30, new Vector3(0, 1, 0));

		Color lightColor = new Color(r, g, b);
		DirectionalLight.color = lightColor;
		DirectionalLight.intensity = intensity;
		RenderSettings.fogColor = lightColor;
		Camera.backgroundColor = lightColor;
	}

	public void DoSwitchLevel(int level) {
		// On the first call no level is marked loaded yet, so nothing is turned off.
		if (LevelLoaded) Levels[CurrentLevel].SetActive(false);
		CurrentLevel = level;
        this.ChangeLight();
		Levels[level].SetActive(true);
		LevelComponent comp = Levels[level].GetComponent<LevelComponent>();
		// LevelNum must be set before StartLevel, which reads the level's data by that number.
		MainGameObject.LevelNum = level;
		comp.ResetLevel();
		MainGameObject.StartLevel();
		Medal.Instance.CanShow = false;

		BusObject.transform.position = comp.StartPosition.transform.position;
		BusObject.transform.rotation = comp.StartPosition.transform.rotation;
		// Every child is moved to the start and its velocities are zeroed, so no motion carries
		// over from the previous run.
		for (int i=0; i<BusObject.transform.childCount; i++) {
			BusObject.transform.GetChild(i).transform.position = comp.StartPosition.transform.position;
			BusObject.transform.GetChild(i).transform.rotation = comp.StartPosition.transform.rotation;
			BusObject.transform.GetChild(i).rigidbody.velocity = Vector3.zero;
			BusObject.transform.GetChild(i).rigidbody.angularVelocity = Vector3.zero;
		}
		GoalZoneObject.transform.position = comp.GoalZone.transform.position;
		GoalZoneObject.transform.rotation = comp.GoalZone.transform.rotation;
		GoalZoneObject.Reset();
		LevelLoaded = true;
		Switching = false;
		if (ColliderUpdater.Instance != null) ColliderUpdater.Instance.Check();
		Resources.UnloadUnusedAssets();
		System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);
		MainGame.Instance.Reset();
	}

	void Update() {
	}
}
