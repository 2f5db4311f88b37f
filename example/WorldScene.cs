// Scene 2, the world, built in code: only the objects the world's scripts look up, named as they
// look them up. Art is missing: parts are blank quads, buses and cars are boxes.
//
// Layout (metres, y up, ground top at y 0). Level i starts at LevelStart(i) facing +z; its goal
// zone lies GoalDistance(i) (30-60 m) straight ahead, turned to face the start, so a bus driving
// forward into it stops with its rear wheels in the zone's rear part (GoalZone.IsInside). Three
// dollars lie on the way (8, 14, 20 m), the trophy 16 m past the goal inside a ShowReverse trigger
// (so it is reached straight ahead and the bus then backs into the zone), a cone
// (ResetOnLevelStart, Softness) beside the way. Levels overlap in rows; only one is active at a time.
// Traffic runs a ring of waypoints round the square +-100; the AutoDriving car runs along z 90.
// A bus: body collider (layer 9, with BusDamage) under "Colliders" (AutoDriving looks for that parent), wheel
// colliders "Pivot_FL", "Pivot_FR", "Pivot_RL", "Pivot_RR" (GoalZone: "Pivot" first, "_F" on the
// front ones) 7 m apart. The GUI camera (orthographic, size 1, holds the InputParser) sits far
// below the world (y -500) so its clicks never reach world colliders; it holds the HUD, pause
// menu, end screen, medal banner, trophy popup and loading screen.
//
// Objects are made in the order their Start must run (the player loop starts behaviours in the
// order their objects were made): everything LevelSwitcher.Start reaches through an Instance
// (MainGame, NewPauseMenu, EndScreen, Medal, LevelLoader, CarSwitcher) first, the levels (active,
// so their cones record their place before LevelSwitcher hides them) next, then LevelSwitcher,
// then the levels' trophies (they read the level number LevelSwitcher sets).
using System.Collections.Generic;
using UnityEngine;

public static class WorldScene
{
	public const int PlayerLayer = 9, GroundLayer = 10, ObstacleLayer = 14, TrafficLayer = 15;
	public const int LevelCount = 30, BusCount = 6, WheelCount = 9;
	public const float HideY = -1.6f;    // where the pause menu's buttons park, below the screen

	/// <summary>Where level i starts (facing +z).</summary>
	public static Vector3 LevelStart(int i) { return new Vector3(-75 + (i % 6) * 30, 0, -80 + (i / 6) * 20); }

	/// <summary>How far ahead of its start level i's goal zone lies.</summary>
	public static float GoalDistance(int i) { return 30 + (i % 7) * 5; }

	public static void Build()
	{
		List<GameObject> roots = new List<GameObject>();

		// The world: light, ground, the camera that follows the bus, fog.
		GameObject world = Add(roots, "World");
		GameObject sun = SceneKit.Child(world, "Directional Light", 0, 50, 0);
		Light light = sun.AddComponent<Light>();
		light.type = LightType.Directional;
		GameObject ground = SceneKit.Child(world, "Ground", 0, -0.5f, 0);
		ground.layer = GroundLayer;
		SceneKit.Box(ground, 300, 1, 300);

		GameObject view = Add(roots, "Main Camera");
		view.tag = "MainCamera";
		view.transform.position = new Vector3(0, 6, -10);
		Camera mainCamera = view.AddComponent<Camera>();
		mainCamera.nearClipPlane = 0.3f;
		mainCamera.farClipPlane = 100f;   // Traffic spawns just past it
		CameraRotateAround rotateAround = view.AddComponent<CameraRotateAround>();
		view.AddComponent<AudioListener>();

		Add(roots, "Fog").AddComponent<Fog>();

		// The 2D layer.
		GameObject guiRoot = Add(roots, "GUI");
		guiRoot.transform.position = new Vector3(0, -500, 0);
		Camera gui = SceneKit.GuiCamera(guiRoot.transform, "GUICamera");
		MainGame game = Hud(gui);
		PauseMenu(gui);
		EndScreen(gui);
		SceneKit.MedalBanner(gui);
		TrophyDisplay(gui);
		LevelLoader loader = SceneKit.LoadingScreen(gui);

		// The buses and the switch that picks the saved one.
		GameObject holder = Add(roots, "Busses");
		CarSwitcher switcher = holder.AddComponent<CarSwitcher>();
		switcher.Busses = new GameObject[BusCount];
		for (int i = 0; i < BusCount; i++) switcher.Busses[i] = Bus(holder, i, game.CarMaterials[0]);
		switcher.CarWheels = new Mesh[WheelCount];
		for (int i = 0; i < WheelCount; i++) switcher.CarWheels[i] = SceneKit.Mesh("Wheel" + i);
		switcher.mainGame = game;
		switcher.rotateAround = rotateAround;
		rotateAround.around = switcher.Busses[0].transform;

		// The goal zone LevelSwitcher moves to each level's goal.
		GameObject zoneObject = Add(roots, "GoalZone");
		SceneKit.Box(zoneObject, 5, 6, 14).isTrigger = true;
		GoalZone zone = zoneObject.AddComponent<GoalZone>();
		SceneKit.Part(zoneObject.transform, "GoalZoneMarking", 0, 0.02f, 0);

		// The 30 levels.
		GameObject levels = Add(roots, "Levels");
		GameObject[] level = new GameObject[LevelCount];
		for (int i = 0; i < LevelCount; i++) level[i] = Level(levels, i);

		Traffic(Add(roots, "Traffic"), mainCamera, game.CarMaterials);
		AutoCar(Add(roots, "AutoDriving"));
		Quality(Add(roots, "QualityManager"));
		Colliders(Add(roots, "ColliderUpdater"), mainCamera.transform);
		Add(roots, "AchievementTracker").AddComponent<AchievementTracker>();

		// Last: it starts the chosen level.
		LevelSwitcher switcherOfLevels = Add(roots, "LevelSwitcher").AddComponent<LevelSwitcher>();
		switcherOfLevels.Levels = level;
		switcherOfLevels.BusObject = holder;
		switcherOfLevels.GoalZoneObject = zone;
		switcherOfLevels.MainGameObject = game;
		switcherOfLevels.LoadingBackground = loader.Background.gameObject;
		switcherOfLevels.LoadingLoader = loader.Loader.gameObject;
		switcherOfLevels.DirectionalLight = light;
		switcherOfLevels.Camera = mainCamera;

		// The trophies are made after LevelSwitcher: a trophy takes its level number from
		// MainGame.LevelNum in its Start (Trophy.Reset), which runs after LevelSwitcher.Start set it.
		Material trophyFound = SceneKit.NewMaterial("TrophyAlreadyFound");
		for (int i = 0; i < LevelCount; i++) LevelTrophy(level[i], GoalDistance(i), trophyFound);

		foreach (GameObject r in roots) r.SetActive(true);
	}

	static GameObject Add(List<GameObject> roots, string name)
	{
		GameObject go = SceneKit.Root(name);
		roots.Add(go);
		return go;
	}

	// ---------------------------------------------------------------- GUI

	/// <summary>MainGame with its HUD: time, health, speed, unit, needle; the bus paints.</summary>
	static MainGame Hud(Camera gui)
	{
		GameObject hud = SceneKit.Child(gui, "HUD", 0, 0, 2f);
		MainGame game = hud.AddComponent<MainGame>();
		game.TimeText = SceneKit.Text(hud.transform, "TimeText", 0, 0.85f, 0, "", 0.1f);
		game.HealthText = SceneKit.Text(hud.transform, "HealthText", -1.45f, 0.85f, 0, "", 0.08f);
		SceneKit.Part(hud.transform, "HealthIcon", -1.6f, 0.85f, 0);
		game.SpeedText = SceneKit.Text(hud.transform, "SpeedText", 1.45f, 0.5f, 0, "", 0.1f);
		game.SpeedUnitText = SceneKit.Text(hud.transform, "SpeedUnitText", 1.45f, 0.4f, 0, "", 0.05f);
		game.SpeedNeedle = SceneKit.Part(hud.transform, "SpeedNeedle", 1.45f, 0.5f, 0.01f).transform;
		// Paint 0 is the player's bus (kept), the others the traffic cars (random colours).
		game.CarMaterials = new Material[4];
		for (int i = 0; i < game.CarMaterials.Length; i++) game.CarMaterials[i] = SceneKit.NewMaterial(i == 0 ? "BusPaint" : "CarPaint" + i);
		game.RandomColors = new Color[] {
			Color.red, Color.green, Color.blue, Color.yellow, Color.white, Color.black,
			new Color(1f, 0.5f, 0f), new Color(0.5f, 0f, 0.5f) };
		return game;
	}

	/// <summary>NewPauseMenu: its "&lt;Key&gt;Button" children, countdown, pickup and reverse texts,
	/// stars, pause button, sound and input settings, steering control, pedals, tutorial.</summary>
	static NewPauseMenu PauseMenu(Camera gui)
	{
		GameObject go = SceneKit.Child(gui, "NewPauseMenu", 0, 0, 1f);
		NewPauseMenu menu = go.AddComponent<NewPauseMenu>();
		go.AddComponent<AudioSource>().clip = SceneKit.Clip("GameMusic");
		menu.ClickSound = SceneKit.Clip("Click");
		menu.CollectSound = SceneKit.Clip("Collect");
		menu.Beep01 = SceneKit.Clip("Beep01");
		menu.Beep02 = SceneKit.Clip("Beep02");
		menu.Background = SceneKit.Part(go.transform, "Background", 0, 0, 5f).gameObject;

		// Pause screen, settings column, first-run "play" under the control choice.
		PauseButton(menu, "Start", 0, 0.45f);
		PauseButton(menu, "Restart", 0, 0.15f);
		PauseButton(menu, "Settings", 0, -0.15f);
		PauseButton(menu, "Back", 0, -0.45f);
		PauseButton(menu, "Sound", -1.3f, 0.3f);
		PauseButton(menu, "Input", -1.3f, 0f);
		PauseButton(menu, "OptionsBack", -1.3f, -0.3f);
		PauseButton(menu, "OptionsPlay", 0.3f, -0.75f);

		menu.Countdown = SceneKit.Text(go.transform, "Countdown", 0, 0.2f, 0, "3", 0.4f);
		// "+50$" rests above the top edge (y 1.15) and slides down to 0.83.
		GameObject dollar = SceneKit.Child(go, "DollarPopup", 0, 0.3f, 0);
		menu.DollarText = SceneKit.Text(dollar.transform, "DollarText", 0, 0.85f, 0, "", 0.09f);
		menu.ReverseParking = SceneKit.Label(go.transform, "ReverseParking", 0, 0.55f, 0, "ReverseParking", 0.09f);
		menu.Star0 = SceneKit.Part(go.transform, "Star0", -1.1f, 0.85f, 0);
		menu.Star1 = SceneKit.Part(go.transform, "Star1", -0.95f, 0.85f, 0);
		menu.PauseButton = SceneKit.SimpleButton(go.transform, "PauseButton", 1.6f, 0.85f, 0, 0.2f, 0.2f);
		menu.ChooseTitle = SceneKit.Label(go.transform, "ChooseTitle", 0.3f, 0.85f, 0, "Settings.Input.Choose", 0.08f).renderer;
		menu.ChooseTitle.enabled = false;

		menu.SoundSettings = SceneKit.Child(go, "SoundSettings", 0.3f, 0, 0);
		menu.SoundSlider = SceneKit.Slider(menu.SoundSettings, "SoundSlider", -0.4f, 0.2f);
		menu.MusicSlider = SceneKit.Slider(menu.SoundSettings, "MusicSlider", -0.4f, -0.2f);
		menu.SoundSettings.SetActive(false);

		GameObject input = SceneKit.Child(go, "InputSettings", 0.3f, 0, 0);
		menu.InputSettings = input;
		SceneKit.Label(input.transform, "SteeringLabel", 0.2f, 0.62f, 0, "Settings.Input.SteeringTitle", 0.06f);
		menu.SteeringTouch = SceneKit.Option(input, "SteeringTouch", -0.2f, 0.45f, "Settings.Input.SteeringTouch", out menu.SteeringTouchDot);
		menu.SteeringTilt = SceneKit.Option(input, "SteeringTilt", 0.6f, 0.45f, "Settings.Input.SteeringTilt", out menu.SteeringTiltDot);
		SceneKit.Label(input.transform, "OptionsLabel", 0.2f, 0.25f, 0, "Settings.Input.Options", 0.06f);
		menu.OptionsAutoAccelerate = SceneKit.Option(input, "OptionsAutoAccelerate", -0.2f, 0.05f, "Settings.Input.AutoAcceleration", out menu.OptionsAutoAccelerateDot);
		menu.OptionsAlwaysShowTouch = SceneKit.Option(input, "OptionsAlwaysShowTouch", 0.6f, 0.05f, "Settings.Input.AlwaysShowTouch", out menu.OptionsAlwaysShowTouchDot);
		SceneKit.Label(input.transform, "TiltAngleLabel", 0.2f, -0.2f, 0, "Settings.Input.TiltAngle", 0.06f);
		menu.TiltAngleSlider = SceneKit.Slider(input, "TiltAngleSlider", -0.3f, -0.4f);
		menu.TiltAngleIcon = SceneKit.Part(input.transform, "TiltAngleIcon", 0.8f, -0.4f, 0).transform;
		input.SetActive(false);

		// Driving controls, behind the buttons (farther from the camera).
		GameObject knob = SceneKit.Child(go, "Controller", -1.2f, -0.6f, 1.5f);
		SceneKit.Visual(knob);
		SceneKit.Box(knob, 0.45f, 0.45f);
		menu.Controller = knob.AddComponent<Controller>();
		menu.Controller.GuiCamera = gui;
		menu.ThrottleArea = Pedal(go, "ThrottleArea", 1.3f, 0.8f);
		menu.ThrottleArea.AddComponent<ThrottleArea>();
		menu.BrakeArea = Pedal(go, "BrakeArea", 0.5f, 0.6f);
		menu.BrakeArea.AddComponent<BrakeArea>();

		menu.TutorialThrottle = Tutorial(go, "TutorialThrottle", 1.3f, -0.15f);
		menu.TutorialBrake = Tutorial(go, "TutorialBrake", 0.5f, -0.15f);
		menu.TutorialSteerTouch = Tutorial(go, "TutorialSteerTouch", -1.2f, -0.15f);
		menu.TutorialSteerTilt = Tutorial(go, "TutorialSteerTilt", 0, 0.3f);
		return menu;
	}

	static Button PauseButton(NewPauseMenu menu, string key, float x, float showY)
	{
		return SceneKit.Button(menu, key + "Button", x, showY, HideY, 0, 0.6f, 0.16f);
	}

	/// <summary>A touch area (collider) whose children are the pedal pictures it shows.</summary>
	static GameObject Pedal(GameObject menu, string name, float x, float width)
	{
		GameObject go = SceneKit.Child(menu, name, x, -0.6f, 2f);
		SceneKit.Box(go, width, 0.7f);
		SceneKit.Part(go.transform, name + "Pedal", 0, 0, 0);
		return go;
	}

	static GameObject Tutorial(GameObject menu, string name, float x, float y)
	{
		GameObject go = SceneKit.Child(menu, name, x, y, 0);
		SceneKit.Part(go.transform, name + "Hand", 0, 0, 0);
		go.SetActive(false);
		return go;
	}

	/// <summary>EndScreen, parked above the screen: result, stars, counters, buttons.</summary>
	static EndScreen EndScreen(Camera gui)
	{
		GameObject go = SceneKit.Child(gui, "EndScreen", 0, 1.744f, 0.8f);
		EndScreen end = go.AddComponent<EndScreen>();
		Transform t = go.transform;
		end.Good = SceneKit.Part(t, "Good", 0, 0.5f, 0).transform;
		end.Bad = SceneKit.Part(t, "Bad", 0, 0.5f, 0).transform;
		end.TitleText = SceneKit.Text(t, "TitleText", 0, 0.72f, -0.01f, "", 0.12f);
		end.Star0 = SceneKit.Part(t, "Star0", -0.3f, 0.3f, 0).transform;
		end.Star1 = SceneKit.Part(t, "Star1", 0, 0.35f, 0).transform;
		end.Star2 = SceneKit.Part(t, "Star2", 0.3f, 0.3f, 0).transform;
		end.ParkedText = SceneKit.Text(t, "ParkedText", -0.4f, 0.1f, 0, "", 0.07f, 2);
		end.TimeIcon = SceneKit.Part(t, "TimeIcon", -0.55f, -0.05f, 0);
		end.TimeText = SceneKit.Text(t, "TimeText", -0.4f, -0.05f, 0, "", 0.07f, 2);
		end.HealthIcon = SceneKit.Part(t, "HealthIcon", -0.55f, -0.2f, 0);
		end.HealthText = SceneKit.Text(t, "HealthText", -0.4f, -0.2f, 0, "", 0.07f, 2);
		end.Trophy = SceneKit.Part(t, "Trophy", 0.55f, 0.1f, 0).transform;
		end.TrophyText = SceneKit.Text(t, "TrophyText", 0.55f, -0.05f, 0, "", 0.07f);
		end.DollarIcon = SceneKit.Part(t, "DollarIcon", 0.4f, -0.35f, 0).transform;
		end.MoneyText = SceneKit.Text(t, "MoneyText", 0.5f, -0.35f, 0, "", 0.08f, 2);
		// Start sets the buttons' showY -0.898 and hideY -1.304.
		end.MenuButton = SceneKit.Button(end, "MenuButton", -0.6f, -0.898f, -1.304f, 0.315f);
		end.RestartButton = SceneKit.Button(end, "RestartButton", 0, -0.898f, -1.304f, 0.315f);
		end.NextButton = SceneKit.Button(end, "NextButton", 0.6f, -0.898f, -1.304f, 0.315f);
		end.NextButtonLocked = SceneKit.Part(end.NextButton, "NextButtonLocked", 0, 0, -0.01f).transform;
		end.StarsNeeded = SceneKit.Text(end.NextButton, "StarsNeeded", 0.15f, 0, -0.02f, "", 0.07f);
		end.ClickSound = SceneKit.Clip("Click");
		end.SuccessSound = SceneKit.Clip("Success");
		end.StarSound = SceneKit.Clip("Star");
		end.SwoshSound = SceneKit.Clip("Swosh");
		end.SwoshInSound = SceneKit.Clip("SwoshIn");
		end.CounterSound = SceneKit.Clip("Counter");
		end.DingSound = SceneKit.Clip("Ding");
		return end;
	}

	/// <summary>The trophy popup, parked below the screen (its Start hides it).</summary>
	static TrophyDisplay TrophyDisplay(Camera gui)
	{
		GameObject go = SceneKit.Child(gui, "TrophyDisplay", 0, -3f, 0.5f);
		TrophyDisplay display = go.AddComponent<TrophyDisplay>();
		GameObject sun = SceneKit.Child(go, "Sun", 0, 0, 0.02f);
		display.Sun = sun.transform;
		display.SunMaterial = SceneKit.Part(sun.transform, "SunRays").sharedMaterial;
		SceneKit.Part(go.transform, "TrophyIcon", 0, 0, 0);
		display.Number = SceneKit.Text(go.transform, "Number", 0, -0.05f, -0.01f, "", 0.1f);
		return display;
	}

	// ---------------------------------------------------------------- buses

	/// <summary>Bus i: vehicle parts, body collider on the player layer (takes the damage), four wheel colliders,
	/// four wheel meshes, engine sounds.</summary>
	static GameObject Bus(GameObject holder, int i, Material paint)
	{
		GameObject bus = SceneKit.Child(holder, "Bus" + i);
		bus.AddComponent<Rigidbody>().mass = 15000f;
		CarControl car = bus.AddComponent<CarControl>();
		bus.AddComponent<CarSettings>();
		bus.AddComponent<CarAntiRollBar>();   // front axle
		bus.AddComponent<CarAntiRollBar>();   // rear axle
		CarVisuals visuals = bus.AddComponent<CarVisuals>();
		SceneKit.Part(bus.transform, "BusBody", 0, 2.2f, 0).sharedMaterial = paint;

		GameObject body = SceneKit.Child(SceneKit.Child(bus, "Colliders"), "Body", 0, 2.2f, 0);
		body.layer = PlayerLayer;
		SceneKit.Box(body, 2.5f, 2.8f, 10f);
		body.AddComponent<BusDamage>();

		GameObject wheels = SceneKit.Child(bus, "Wheels");
		car.WheelFL = Wheel(wheels, "Pivot_FL", -1.1f, 3.5f);
		car.WheelFR = Wheel(wheels, "Pivot_FR", 1.1f, 3.5f);
		car.WheelRL = Wheel(wheels, "Pivot_RL", -1.1f, -3.5f);
		car.WheelRR = Wheel(wheels, "Pivot_RR", 1.1f, -3.5f);
		GameObject meshes = SceneKit.Child(bus, "WheelMeshes");
		visuals.MeshFL = SceneKit.Part(meshes.transform, "MeshFL", -1.1f, 0.7f, 3.5f).transform;
		visuals.MeshFR = SceneKit.Part(meshes.transform, "MeshFR", 1.1f, 0.7f, 3.5f).transform;
		visuals.MeshRL = SceneKit.Part(meshes.transform, "MeshRL", -1.1f, 0.7f, -3.5f).transform;
		visuals.MeshRR = SceneKit.Part(meshes.transform, "MeshRR", 1.1f, 0.7f, -3.5f).transform;

		SceneKit.Child(bus, "EngineSound").AddComponent<AudioSource>().clip = SceneKit.Clip("Engine");
		SceneKit.Child(bus, "SkidSound").AddComponent<AudioSource>().clip = SceneKit.Clip("Skid");
		return bus;
	}

	/// <summary>A wheel collider just above the ground (radius 0.65, centre 0.7).</summary>
	static WheelCollider Wheel(GameObject wheels, string name, float x, float z)
	{
		WheelCollider w = SceneKit.Child(wheels, name, x, 0.7f, z).AddComponent<WheelCollider>();
		w.radius = 0.65f;
		return w;
	}

	// ---------------------------------------------------------------- levels

	/// <summary>Level i: LevelComponent with StartPosition (two editor markers), goal marker with
	/// its mesh, three dollars, a ShowReverse trigger past the goal, a cone that is put back.</summary>
	static GameObject Level(GameObject levels, int i)
	{
		Vector3 p = LevelStart(i);
		float d = GoalDistance(i);
		GameObject go = SceneKit.Child(levels, "Level" + i, p.x, p.y, p.z);
		LevelComponent level = go.AddComponent<LevelComponent>();
		level.LevelNum = i;

		GameObject start = SceneKit.Child(go, "StartPosition");
		SceneKit.Part(start.transform, "StartMarker", 0, 0.05f, 0);
		SceneKit.Part(start.transform, "StartArrow", 0, 0.05f, 6f);
		level.StartPosition = start.transform;

		GameObject goal = SceneKit.Child(go, "Goal", 0, 0, d);
		goal.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
		SceneKit.Visual(goal);
		level.GoalZone = goal.transform;

		level.Dollars = new Dollar[3];
		for (int k = 0; k < 3; k++)
		{
			MeshRenderer r = SceneKit.Solid(go.transform, "Dollar" + k, 0, 1f, 8 + 6 * k, 1, 1, 1);
			r.collider.isTrigger = true;
			level.Dollars[k] = r.gameObject.AddComponent<Dollar>();
		}

		GameObject reverse = SceneKit.Child(go, "ShowReverse", 0, 1.5f, d + 16);
		SceneKit.Box(reverse, 8, 3, 12).isTrigger = true;
		reverse.AddComponent<ShowReverse>();
		MeshRenderer cone = SceneKit.Solid(go.transform, "Cone", 5, 0.6f, d / 2, 0.5f, 0.5f, 0.5f);
		cone.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		cone.gameObject.AddComponent<Softness>().DamageReduction = 0.5f;   // a cone is soft
		level.Reset = new ResetOnLevelStart[] { cone.gameObject.AddComponent<ResetOnLevelStart>() };
		return go;
	}

	/// <summary>The level's trophy, inside its ShowReverse trigger.</summary>
	static void LevelTrophy(GameObject go, float d, Material found)
	{
		MeshRenderer trophy = SceneKit.Solid(go.transform, "Trophy", 0, 1.5f, d + 16, 1, 1.5f, 1);
		trophy.collider.isTrigger = true;
		LevelComponent level = go.GetComponent<LevelComponent>();
		level.trophy = trophy.gameObject.AddComponent<Trophy>();
		level.trophy.alreadyMaterial = found;
	}

	// ---------------------------------------------------------------- traffic

	/// <summary>Traffic: a ring of waypoints every 5 m round the square +-100 (every other one a
	/// start point), two car prefabs (inactive) it copies.</summary>
	static void Traffic(GameObject go, Camera camera, Material[] paints)
	{
		Traffic traffic = go.AddComponent<Traffic>();
		traffic.GameCamera = camera;
		traffic.MaxCars = 8;
		GameObject holder = SceneKit.Child(go, "Waypoints");
		traffic.WaypointsTransform = holder.transform;
		Vector3[] corners = { new Vector3(-100, 0, -100), new Vector3(100, 0, -100), new Vector3(100, 0, 100), new Vector3(-100, 0, 100) };
		for (int side = 0; side < 4; side++)
		{
			Vector3 a = corners[side], b = corners[(side + 1) % 4];
			for (int k = 0; k < 40; k++)
			{
				Vector3 at = Vector3.Lerp(a, b, k / 40f);
				TrafficWaypoint w = SceneKit.Child(holder, "Waypoint" + traffic.Waypoints.Count, at.x, 0, at.z).AddComponent<TrafficWaypoint>();
				w.StartingPoint = traffic.Waypoints.Count % 2 == 0;
				traffic.Waypoints.Add(w);
				if (w.StartingPoint) traffic.StartPoints.Add(w);
			}
		}
		for (int k = 0; k < traffic.Waypoints.Count; k++)
		{
			traffic.Waypoints[k].Connections.Add(traffic.Waypoints[(k + 1) % traffic.Waypoints.Count]);
		}
		traffic.CarPrefabs = new GameObject[] { TrafficCar(go, "TrafficCarA", paints[1]), TrafficCar(go, "TrafficCarB", paints[2]) };
	}

	/// <summary>A traffic car prefab: Body (collider on the traffic layer), front and rear wheel
	/// pairs; the front wheels steer.</summary>
	static GameObject TrafficCar(GameObject traffic, string name, Material paint)
	{
		GameObject go = SceneKit.Child(traffic, name);
		TrafficCar car = go.AddComponent<TrafficCar>();
		MeshRenderer body = SceneKit.Part(go.transform, "Body", 0, 0.9f, 0);
		body.sharedMaterial = paint;
		body.gameObject.layer = TrafficLayer;
		SceneKit.Box(body.gameObject, 1.8f, 1.2f, 4.2f);
		car.Body = body.transform;
		GameObject front = SceneKit.Child(go, "FrontWheels", 0, 0.35f, 1.4f);
		GameObject rear = SceneKit.Child(go, "RearWheels", 0, 0.35f, -1.4f);
		car.FrontWheels = front.transform;
		car.RearWheels = rear.transform;
		car.SteeringWheels = new Transform[] {
			SceneKit.Part(front.transform, "WheelFL", -0.8f, 0, 0).transform,
			SceneKit.Part(front.transform, "WheelFR", 0.8f, 0, 0).transform };
		SceneKit.Part(rear.transform, "WheelRL", -0.8f, 0, 0);
		SceneKit.Part(rear.transform, "WheelRR", 0.8f, 0, 0);
		car.WheelRadius = 0.35f;
		go.SetActive(false);
		return go;
	}

	/// <summary>A car that drives its straight line along z 90 (x -90 to 90) until the bus hits it.</summary>
	static void AutoCar(GameObject go)
	{
		go.transform.position = new Vector3(-90, 1f, 90);
		go.transform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
		AutoDriving car = go.AddComponent<AutoDriving>();
		car.Speed = 15;
		car.Distance = 180;
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		SceneKit.Box(go, 1.8f, 1.4f, 4.2f);
		SceneKit.Part(go.transform, "CarBody", 0, 0.1f, 0);
		for (int k = 0; k < 4; k++) SceneKit.Part(go.transform, "Wheel" + k, k % 2 == 0 ? -0.8f : 0.8f, -0.35f, k < 2 ? 1.4f : -1.4f);
	}

	// ---------------------------------------------------------------- quality and colliders

	/// <summary>QualityManager with five quality names and no material swaps.</summary>
	static void Quality(GameObject go)
	{
		QualityManager q = go.AddComponent<QualityManager>();
		q.Materials = new List<Material>();
		q.SubMaterials = new List<QualityManager.MaterialList>();
		q.SubMaterialsNums = new List<QualityManager.IntList>();
		q.RenderersIndex = new List<QualityManager.IntList>();
		q.Renderers = new List<QualityManager.RendererList>();
		q.Busses = new List<RandomBus>();
		q.QualityLevels = new List<string> { "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		q.DisableObjects = new List<QualityManager.GameObjectList>();
		for (int i = 0; i < 10; i++) q.DisableObjects.Add(new QualityManager.GameObjectList());
	}

	/// <summary>ColliderUpdater over a 4x4 grid of 50 m zones covering +-100, one barrier post in
	/// each zone (off the level ways), around the main camera.</summary>
	static void Colliders(GameObject go, Transform around)
	{
		ColliderUpdater updater = go.AddComponent<ColliderUpdater>();
		updater.ZonesX = 4;
		updater.ZonesY = 4;
		updater.ZoneSize = new Vector2(50, 50);
		updater.Offset = new Vector3(-100, 0, -100);
		updater.MeshZonesX = 1;
		updater.MeshZonesY = 1;
		updater.MeshZoneSize = new Vector2(200, 200);
		updater.MeshOffset = new Vector3(-100, 0, -100);
		updater.Around = around;
		GameObject posts = SceneKit.Child(go, "Barriers");
		for (int y = 0; y < 4; y++)
		{
			for (int x = 0; x < 4; x++)
			{
				MeshRenderer post = SceneKit.Solid(posts.transform, "Barrier" + (y * 4 + x), -90 + 50 * x, 1.5f, -90 + 50 * y, 1, 3, 1);
				post.gameObject.layer = ObstacleLayer;
				ColliderUpdater.SubList zone = new ColliderUpdater.SubList();
				zone.l.Add(post.collider);
				updater.Colliders.Add(zone);
			}
		}
	}
}
