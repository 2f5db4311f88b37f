// Scene 1, the main menu, built in code: only the objects NewMainMenu and its parts look up, named
// as they look them up. Art is missing: parts are blank quads and sprites of the blank atlas.
//
// Layout. The menu camera (MenuCamera) glides between its "<Name>Position" children; all of them
// look along +z, so its rotation stays identity. The GUI camera (orthographic, size 1, holds the
// InputParser) rides on it, so the 2D menu (buttons, money, stars, shop, settings, loading
// screen, medal banner) stays in front at z 0.6-1.2 while the 3D screens are side by side 3 units
// ahead of each position: title x 0, levels x 10, garage x 20, tuning x 30, tires x 40-50.8,
// achievements x 60. A screen is on view (and clickable) only when the camera is at it.
using UnityEngine;

public static class MenuScene
{
	public const float Ahead = 3f;   // how far ahead of its camera position a 3D screen stands
	public const float HideY = -1.5f; // where menu buttons park, below the screen

	public static void Build()
	{
		// Camera rig with its named positions.
		GameObject rig = SceneKit.Root("MenuCamera");
		rig.tag = "MainCamera";
		Camera view = rig.AddComponent<Camera>();
		view.fieldOfView = 60f;
		view.nearClipPlane = 0.1f;
		view.farClipPlane = 1000f;
		MenuCamera menuCamera = rig.AddComponent<MenuCamera>();
		Position(rig, "Start", 0);
		Position(rig, "Play", 10);
		Position(rig, "Garage", 20);
		Position(rig, "Tuning", 30);
		Position(rig, "Wheels", 40);
		Position(rig, "WheelsEnd", 40 + 1.2f * 9);
		Position(rig, "Medals", 60);
		Camera gui = SceneKit.GuiCamera(rig.transform, "GUICamera");

		// The menu itself; its direct children "<Key>Button" are its Buttons.
		GameObject menuObject = SceneKit.Child(gui, "NewMainMenu", 0, 0, 1f);
		NewMainMenu menu = menuObject.AddComponent<NewMainMenu>();
		menuObject.AddComponent<AudioSource>().clip = SceneKit.Clip("MenuMusic");
		menu.Camera = menuCamera;
		menu.ClickSound = SceneKit.Clip("Click");
		menu.BuySound = SceneKit.Clip("Buy");
		menu.UpgradeSound = SceneKit.Clip("Upgrade");

		menu.Logo = SceneKit.Child(menuObject, "Logo", 0, 1f, -0.1f);
		SceneKit.Part(menu.Logo.transform, "LogoImage", 0, 0.35f, 0);
		menu.Background = SceneKit.Part(menuObject.transform, "Background", 0, 0, 20f).gameObject;

		// Title buttons, then the buttons of the other screens.
		MenuButton(menu, "Start", 0, 0.15f);
		MenuButton(menu, "Garage", 0, -0.1f);
		MenuButton(menu, "Trophy", 0, -0.35f);
		MenuButton(menu, "Settings", 0, -0.6f);
		MenuButton(menu, "Exit", 0, -0.85f);
		MenuButton(menu, "Back", -1.4f, -0.85f);
		MenuButton(menu, "Play", 1.3f, -0.85f);
		MenuButton(menu, "Paint", -0.3f, -0.85f);
		MenuButton(menu, "Tuning", 0.4f, -0.85f);
		MenuButton(menu, "Select", 1.3f, -0.85f);
		MenuButton(menu, "Selected", 1.3f, -0.85f);
		Button buy = MenuButton(menu, "Buy", 1.3f, -0.85f);
		menu.PriceText = SceneKit.Text(buy, "PriceText", 0, 0.14f, 0, "", 0.07f);
		MenuButton(menu, "Sound", -1.2f, 0.3f);
		MenuButton(menu, "Input", -1.2f, 0.05f);
		MenuButton(menu, "OptionsBack", -1.2f, -0.2f);

		// Arrows.
		menu.ArrowLeft = SceneKit.SimpleButton(gui, "ArrowLeft", -1.6f, 0, 1f, 0.25f, 0.3f).gameObject;
		menu.ArrowRight = SceneKit.SimpleButton(gui, "ArrowRight", 1.6f, 0, 1f, 0.25f, 0.3f).gameObject;

		// Money and stars slide down from y 0.818 (their texts along the top edge) to 0.507; the
		// cash shop button rides above the money text, off the screen until the money slides down.
		menu.Money = SceneKit.Child(gui, "Money", 1.1f, 0.818f, 1f);
		menu.MoneyText = SceneKit.Text(menu.Money.transform, "MoneyText", 0, 0.11f, 0, "", 0.08f, 1);
		SceneKit.Part(menu.Money.transform, "MoneyIcon", 0.1f, 0.14f, 0);
		menu.InAppPurchases = SceneKit.SimpleButton(menu.Money.transform, "InAppPurchases", 0.3f, 0.3f, 0, 0.15f, 0.15f);
		menu.Stars = SceneKit.Child(gui, "Stars", -1.2f, 0.818f, 1f);
		SceneKit.Part(menu.Stars.transform, "StarsIcon", -0.1f, 0.14f, 0);
		menu.StarsText = SceneKit.Text(menu.Stars.transform, "StarsText", 0, 0.11f, 0, "", 0.08f, 2);

		// Garage stats panel (slides in from the left), colour picker, cash shop.
		menu.StatsScreen = StatsScreen(gui);
		GameObject picker = SceneKit.Child(gui, "ColorPicker", 0.9f, 0.15f, 1.2f);
		picker.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		SceneKit.Visual(picker);
		SceneKit.Box(picker, 1f, 1f, 0.01f);
		menu.ColorPicker = picker.AddComponent<ColorPicker>();
		menu.Shop = Shop(gui);

		// Settings: sound and input panels.
		menu.SoundSettings = SceneKit.Child(gui, "SoundSettings", 0.5f, 0, 1f);
		menu.SoundSlider = SceneKit.Slider(menu.SoundSettings, "SoundSlider", -0.4f, 0.2f);
		menu.MusicSlider = SceneKit.Slider(menu.SoundSettings, "MusicSlider", -0.4f, -0.2f);
		menu.SoundSettings.SetActive(false);
		InputSettings(menu, gui);

		// Loading screen, medal banner.
		SceneKit.LoadingScreen(gui);
		SceneKit.MedalBanner(gui);

		// The 3D screens.
		menu.LevelSelector = LevelSelection(rig.transform.position + new Vector3(10, 0, Ahead));
		menu.Garage = Garage(new Vector3(20, -0.4f, Ahead + 1));
		menu.CarsObject = menu.Garage.gameObject;
		menu.UpgradeScreen = UpgradeScreen(new Vector3(30, 0, Ahead));
		menu.Wheels = Wheels(new Vector3(40, -0.4f, Ahead));
		menu.Medals = Medals(new Vector3(60, 0, Ahead));

		GameObject tracker = SceneKit.Root("AchievementTracker");
		tracker.AddComponent<AchievementTracker>();
		tracker.SetActive(true);
		rig.SetActive(true);
	}

	/// <summary>"&lt;Name&gt;Position" child of the camera rig at x, with its look-at child ahead.</summary>
	static void Position(GameObject rig, string name, float x)
	{
		GameObject p = SceneKit.Child(rig, name + "Position", x, 0, 0);
		SceneKit.Child(p, "LookAt", 0, 0, 5);
	}

	static Button MenuButton(NewMainMenu menu, string key, float x, float showY)
	{
		return SceneKit.Button(menu, key + "Button", x, showY, HideY, 0, 0.5f, 0.16f);
	}

	static CarStatsScreen StatsScreen(Camera gui)
	{
		GameObject go = SceneKit.Child(gui, "StatsScreen", -3.2f, 0.1f, 1.2f);
		CarStatsScreen s = go.AddComponent<CarStatsScreen>();
		s.hideX = -3.2f;
		s.showX = -1.0f;
		s.Engine = Bar(go, "Engine", 0.45f, "Upgrades.Engine");
		s.Brakes = Bar(go, "Brakes", 0.25f, "Upgrades.Brakes");
		s.Suspension = Bar(go, "Suspension", 0.05f, "Upgrades.Suspension");
		s.Resistance = Bar(go, "Resistance", -0.15f, "Upgrades.Resistance");
		s.Grip = Bar(go, "Grip", -0.35f, null);
		s.GripDifference = SceneKit.Part(go.transform, "GripDifference", -0.4f, -0.35f, 0.01f).transform;
		return s;
	}

	static Transform Bar(GameObject panel, string name, float y, string label)
	{
		if (label != null) SceneKit.Label(panel.transform, name + "Label", -0.4f, y + 0.1f, 0, label, 0.06f, 2);
		return SceneKit.Part(panel.transform, name, -0.4f, y, 0).transform;
	}

	static IngameShop Shop(Camera gui)
	{
		GameObject go = SceneKit.Child(gui, "IngameShop", 0, 1.891f, 0.8f);
		IngameShop shop = go.AddComponent<IngameShop>();
		SceneKit.Label(go.transform, "BuyMoreCashTitle", 0, 0.25f, 0, "BuyMoreCash", 0.09f);
		SceneKit.Label(go.transform, "BuyMoreCash0", 0, 0.14f, 0, "BuyMoreCash0", 0.05f);
		SceneKit.Label(go.transform, "BuyMoreCash1", 0, 0.08f, 0, "BuyMoreCash1", 0.05f);
		shop.Pack0 = SceneKit.SimpleButton(go.transform, "Pack0", -0.9f, -0.25f, 0, 0.7f, 0.4f);
		shop.Pack1 = SceneKit.SimpleButton(go.transform, "Pack1", 0, -0.25f, 0, 0.7f, 0.4f);
		shop.Pack2 = SceneKit.SimpleButton(go.transform, "Pack2", 0.9f, -0.25f, 0, 0.7f, 0.4f);
		shop.Price0 = SceneKit.Text(shop.Pack0, "Price0", 0, -0.1f, -0.01f, "", 0.07f);
		shop.Price1 = SceneKit.Text(shop.Pack1, "Price1", 0, -0.1f, -0.01f, "", 0.07f);
		shop.Price2 = SceneKit.Text(shop.Pack2, "Price2", 0, -0.1f, -0.01f, "", 0.07f);
		return shop;
	}

	static void InputSettings(NewMainMenu menu, Camera gui)
	{
		GameObject go = SceneKit.Child(gui, "InputSettings", 0.5f, 0, 1f);
		menu.InputSettings = go;
		SceneKit.Label(go.transform, "ChooseLabel", 0.2f, 0.8f, 0, "Settings.Input.Choose", 0.08f);
		SceneKit.Label(go.transform, "SteeringLabel", 0.2f, 0.62f, 0, "Settings.Input.SteeringTitle", 0.06f);
		menu.SteeringTouch = SceneKit.Option(go, "SteeringTouch", -0.2f, 0.45f, "Settings.Input.SteeringTouch", out menu.SteeringTouchDot);
		menu.SteeringTilt = SceneKit.Option(go, "SteeringTilt", 0.6f, 0.45f, "Settings.Input.SteeringTilt", out menu.SteeringTiltDot);
		SceneKit.Label(go.transform, "OptionsLabel", 0.2f, 0.25f, 0, "Settings.Input.Options", 0.06f);
		menu.OptionsAutoAccelerate = SceneKit.Option(go, "OptionsAutoAccelerate", -0.2f, 0.05f, "Settings.Input.AutoAcceleration", out menu.OptionsAutoAccelerateDot);
		menu.OptionsAlwaysShowTouch = SceneKit.Option(go, "OptionsAlwaysShowTouch", 0.6f, 0.05f, "Settings.Input.AlwaysShowTouch", out menu.OptionsAlwaysShowTouchDot);
		SceneKit.Label(go.transform, "TiltAngleLabel", 0.2f, -0.2f, 0, "Settings.Input.TiltAngle", 0.06f);
		menu.TiltAngleSlider = SceneKit.Slider(go, "TiltAngleSlider", -0.3f, -0.4f);
		menu.TiltAngleIcon = SceneKit.Part(go.transform, "TiltAngleIcon", 0.8f, -0.4f, 0).transform;
		go.SetActive(false);
	}

	// ---------------------------------------------------------------- 3D screens

	/// <summary>The level browser. Its local x points away from the camera, z to the left, so
	/// the cards slide in and out sideways along z (as LevelPhoto moves them).</summary>
	static LevelSelection LevelSelection(Vector3 at)
	{
		GameObject go = SceneKit.Root("LevelSelection");
		go.transform.position = at;
		go.transform.rotation = Quaternion.Euler(0, -90f, 0);
		LevelSelection sel = go.AddComponent<LevelSelection>();
		GameObject background = SceneKit.Part(go.transform, "LevelBackground", -0.5f, 0, 0).gameObject;
		SceneKit.Box(background, 0.01f, 2.2f, 4f);
		background.collider.enabled = false;
		background.renderer.enabled = false;
		sel.Background = background.renderer;
		sel.FirstSet = SceneKit.Child(go, "FirstSet");
		sel.SecondSet = SceneKit.Child(go, "SecondSet");
		sel.FirstLevels = new LevelPhoto[6];
		sel.SecondLevels = new LevelPhoto[6];
		for (int i = 0; i < 6; i++)
		{
			float z = 0.9f - 0.9f * (i % 3);
			float y = i < 3 ? 0.3f : -0.35f;
			sel.FirstLevels[i] = Card(sel.FirstSet, "LevelPhoto" + (i + 1), y, z);
			sel.SecondLevels[i] = Card(sel.SecondSet, "LevelPhoto" + (i + 1), y, z);
		}
		go.SetActive(true);
		return sel;
	}

	static LevelPhoto Card(GameObject set, string name, float y, float z)
	{
		GameObject go = SceneKit.Child(set, name, 0, y, z);
		SceneKit.Visual(go);
		SceneKit.Box(go, 0.05f, 0.55f, 0.8f);
		go.AddComponent<SimpleButton>();
		LevelPhoto p = go.AddComponent<LevelPhoto>();
		// Parts face the camera (-x); z runs to the left.
		p.LevelImage = SceneKit.Sprite(go.transform, "LevelImage", "Level01.png", -0.01f, 0.05f, 0, 0.7f, 0.4f);
		GameObject stars = SceneKit.Part(go.transform, "Stars", -0.02f, 0.2f, 0).gameObject;
		p.Star1 = SceneKit.Part(stars.transform, "Star1", -0.01f, 0, 0.15f);
		p.Star2 = SceneKit.Part(stars.transform, "Star2", -0.01f, 0, 0);
		p.Star3 = SceneKit.Part(stars.transform, "Star3", -0.01f, 0, -0.15f);
		p.Time = SceneKit.Text(go.transform, "Time", -0.02f, -0.2f, 0.1f, "", 0.07f);
		p.TrophyBackground = SceneKit.Part(go.transform, "TrophyBackground", -0.02f, -0.2f, -0.3f);
		p.Trophy = SceneKit.Part(go.transform, "Trophy", -0.03f, -0.2f, -0.3f);
		p.LockedBackground = SceneKit.Part(go.transform, "LockedBackground", -0.04f, 0, 0);
		p.LockedSymbol = SceneKit.Part(go.transform, "LockedSymbol", -0.05f, 0.05f, 0);
		p.NeededStars = SceneKit.Text(go.transform, "NeededStars", -0.05f, -0.12f, 0, "", 0.07f);
		return p;
	}

	/// <summary>Six buses (CarStats 0-5, four wheels each) and the nine wheel meshes.</summary>
	static Garage Garage(Vector3 at)
	{
		GameObject go = SceneKit.Root("Garage");
		go.transform.position = at;
		Garage garage = go.AddComponent<Garage>();
		garage.CarMaterial = SceneKit.NewMaterial("Bus");
		garage.WheelMeshes = new Mesh[9];
		for (int i = 0; i < 9; i++) garage.WheelMeshes[i] = SceneKit.Mesh("Wheel" + i);
		garage.Cars = new CarStats[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject bus = SceneKit.Child(go, "Bus" + i);
			SceneKit.Part(bus.transform, "Body").sharedMaterial = garage.CarMaterial;
			CarStats stats = bus.AddComponent<CarStats>();
			stats.ID = i;
			stats.Price = CarStats.Prices[i];
			stats.Wheels = new MeshFilter[4];
			for (int w = 0; w < 4; w++)
			{
				GameObject wheel = SceneKit.Child(bus, "Wheel" + w, w % 2 == 0 ? -0.5f : 0.5f, -0.3f, w < 2 ? 0.8f : -0.8f);
				SceneKit.Visual(wheel);
				stats.Wheels[w] = wheel.GetComponent<MeshFilter>();
			}
			garage.Cars[i] = stats;
		}
		go.SetActive(true);
		return garage;
	}

	/// <summary>Four upgrade lines, the tires button and the confirmation dialog.</summary>
	static UpgradeScreen UpgradeScreen(Vector3 at)
	{
		GameObject go = SceneKit.Root("UpgradeScreen");
		go.transform.position = at;
		UpgradeScreen screen = go.AddComponent<UpgradeScreen>();
		SceneKit.Label(go.transform, "TuningTitle", 0, 0.8f, 0, "Upgrades.Title", 0.1f);
		screen.Overview = SceneKit.Child(go, "Overview");
		screen.Engine = Line(screen, "Engine", 0.5f);
		screen.Suspension = Line(screen, "Suspension", 0.2f);
		screen.Brakes = Line(screen, "Brakes", -0.1f);
		screen.Resistance = Line(screen, "Resistance", -0.4f);
		screen.TiresButtons = SceneKit.SimpleButton(screen.Overview.transform, "TiresButton", 0, -0.68f, 0, 0.6f, 0.14f);
		SceneKit.Label(screen.TiresButtons, "TiresLabel", 0, 0, -0.01f, "Upgrades.ChangeTires", 0.06f);

		screen.ConfirmationDialog = SceneKit.Child(go, "ConfirmationDialog", 0, 0, -0.1f);
		SceneKit.Part(screen.ConfirmationDialog.transform, "DialogBackground", 0, 0, 0.05f);
		screen.Confirmation_TitleText = SceneKit.Text(screen.ConfirmationDialog.transform, "ConfirmationTitle", 0, 0.3f, 0, "", 0.08f);
		screen.Confirmation_PriceText = SceneKit.Text(screen.ConfirmationDialog.transform, "ConfirmationPrice", 0, 0.12f, 0, "", 0.07f);
		screen.Confirmation_Accept = SceneKit.SimpleButton(screen.ConfirmationDialog.transform, "AcceptButton", -0.4f, -0.2f, 0, 0.4f, 0.16f);
		screen.Confirmation_Decline = SceneKit.SimpleButton(screen.ConfirmationDialog.transform, "DeclineButton", 0.4f, -0.2f, 0, 0.4f, 0.16f);
		screen.ConfirmationDialog.SetActive(false);
		go.SetActive(true);
		return screen;
	}

	static UpgradeLine Line(UpgradeScreen screen, string name, float y)
	{
		GameObject go = SceneKit.Child(screen.Overview, name + "Line", 0, y, 0);
		UpgradeLine line = go.AddComponent<UpgradeLine>();
		line.Screen = screen;
		SceneKit.Label(go.transform, name + "Label", -0.6f, 0, 0, "Upgrades." + name, 0.07f, 2);
		line.Upgrade1 = SceneKit.Part(go.transform, name + "Level1", 0.1f, 0, 0);
		line.Upgrade2 = SceneKit.Part(go.transform, name + "Level2", 0.25f, 0, 0);
		line.Upgrade3 = SceneKit.Part(go.transform, name + "Level3", 0.4f, 0, 0);
		line.Upgrade4 = SceneKit.Part(go.transform, name + "Level4", 0.55f, 0, 0);
		line.UpgradePrice = SceneKit.Text(go.transform, name + "Price", 0.9f, 0, 0, "", 0.07f);
		line.UpgradeButton = SceneKit.SimpleButton(go.transform, name + "UpgradeButton", 1.3f, 0, 0, 0.3f, 0.15f);
		return line;
	}

	/// <summary>Nine tires in a row, 1.2 apart (as the camera's Wheels to WheelsEnd steps).</summary>
	static Wheels Wheels(Vector3 at)
	{
		GameObject go = SceneKit.Root("Wheels");
		go.transform.position = at;
		Wheels wheels = go.AddComponent<Wheels>();
		wheels.Elements = new Wheel[9];
		for (int i = 0; i < 9; i++)
		{
			GameObject w = SceneKit.Child(go, "Wheel" + i, 1.2f * i, 0, 0);
			SceneKit.Visual(w);
			wheels.Elements[i] = w.AddComponent<Wheel>();
		}
		go.SetActive(true);
		return wheels;
	}

	/// <summary>One MedalElement per name in Medals.Names (named "Medal_&lt;Name&gt;"), 6 a row,
	/// and the selected medal's title, text and reward.</summary>
	static Medals Medals(Vector3 at)
	{
		GameObject go = SceneKit.Root("Medals");
		go.transform.position = at;
		Medals medals = go.AddComponent<Medals>();
		medals.Elements = new MedalElement[global::Medals.Names.Length];
		for (int i = 0; i < medals.Elements.Length; i++)
		{
			GameObject e = SceneKit.Child(go, "Medal_" + global::Medals.Names[i], -1.25f + 0.5f * (i % 6), 0.7f - 0.4f * (i / 6), 0);
			SceneKit.Visual(e);
			SceneKit.Box(e, 0.35f, 0.35f);
			e.AddComponent<SimpleButton>();
			MedalElement m = e.AddComponent<MedalElement>();
			m.Background = SceneKit.Sprite(e.transform, "Background", "BronzeMedalBorder.png", 0, 0, -0.01f, 0.3f, 0.3f);
			m.Inner = SceneKit.Sprite(e.transform, "Inner", "BronzeMedalInner.png", 0, 0, -0.02f, 0.2f, 0.2f);
			m.Flag0 = SceneKit.Sprite(e.transform, "Flag0", "BronzeMedalFlag.png", -0.07f, -0.15f, -0.005f, 0.08f, 0.15f);
			m.Flag1 = SceneKit.Sprite(e.transform, "Flag1", "BronzeMedalFlag.png", 0.07f, -0.15f, -0.005f, 0.08f, 0.15f);
			m.Icon = SceneKit.Sprite(e.transform, "Icon", global::Medals.Names[i] + "_Bronze.png", 0, 0, -0.03f, 0.15f, 0.15f);
			medals.Elements[i] = m;
		}
		medals.Title = SceneKit.Text(go.transform, "MedalTitle", 0, -0.4f, 0, "", 0.09f);
		medals.Text = SceneKit.Text(go.transform, "MedalText", 0, -0.55f, 0, "", 0.06f);
		medals.Money = SceneKit.Text(go.transform, "MedalMoney", 0.05f, -0.7f, 0, "", 0.07f, 2);
		medals.MoneyIcon = SceneKit.Part(go.transform, "MedalMoneyIcon", -0.05f, -0.68f, 0);
		go.SetActive(true);
		return medals;
	}
}
