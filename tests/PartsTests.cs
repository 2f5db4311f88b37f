// The other scenes and parts the code offers. Parts the example's scenes do
// not hold are built here as a scene would (objects, components, public fields), then run by frames
// and the host's input device.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

/// <summary>
/// Every fact builds its own objects on a freshly reset game and host. Host and the game statics
/// are shared, which is why Play.cs turns off parallel test runs for the assembly.
/// </summary>
public class PartsTests
{
	/// <summary>A fresh launch with nothing loaded: game statics as at start, PlayerPrefs and the
	/// Soomla inventory empty, no objects.</summary>
	internal static void Bare(RuntimePlatform platform = RuntimePlatform.Android, SystemLanguage language = SystemLanguage.English)
	{
		// Play.Boot restores the statics and empties PlayerPrefs before Host.Reset runs. The
		// platform and language are set after the reset, so the values passed in are the ones in
		// force when the test's objects first run.
		Play.Boot();
		Host.Reset();
		Host.Platform = platform;
		Host.Language = language;
	}

	internal static GameObject Obj(string name, float x = 0, float y = 0, float z = 0)
	{
		// The cast picks the GameObject overload of SceneKit.Child for a root object at the given
		// world position. Child is also called with a Camera and a sprite as parent.
		return SceneKit.Child((GameObject)null, name, x, y, z);
	}

	internal static void Near(Vector3 expected, Vector3 actual)
	{
		// Compares by distance within 1e-3, since positions that come from rotating or normalising
		// never match exactly. The failure message shows both vectors.
		Assert.True((expected - actual).magnitude < 1e-3f, expected + " expected, was " + actual);
	}

	internal static Vector3[] Quad(Component c)
	{
		// Vertex order, as the sprite fact reads it: 0 is top left, 1 top right, 2 bottom left, 3
		// bottom right.
		return c.GetComponent<MeshFilter>().sharedMesh.vertices;
	}

	[Fact]
	public void Showcase_ArrowsCycleBusesAndDragOrbitsCamera()
	{
		Bare();
		Showcase_Cycler cycler = Obj("Showcase").AddComponent<Showcase_Cycler>();
		cycler.MovingCamera = Obj("Camera").AddComponent<Camera>();
		cycler.light = Obj("Light").AddComponent<Light>();
		// All three buses start at y -20, so a bus at the origin is one the cycler has put on
		// show.
		cycler.Busses = new[] { Obj("Bus0", 0, -20), Obj("Bus1", 0, -20), Obj("Bus2", 0, -20) };
		Func<string> shown = () => string.Join(",", cycler.Busses.Where(b => b.transform.position == Vector3.zero).Select(b => b.name));
		// One frame lets the cycler start and show the first bus.
		Host.Frame();
		Assert.Equal("Bus0", shown());
		Play.Do("key RightArrow");
		Assert.Equal("Bus1", shown());
		// Starting on Bus1, two left steps go Bus1, Bus0, Bus2, so stepping left past the first
		// bus wraps to the last.
		Play.Do("key LeftArrow", "wait 0.1", "key LeftArrow");
		Assert.Equal("Bus2", shown());
		// A bus taken off show goes back to y -20.
		Assert.Equal(-20f, cycler.Busses[0].transform.position.y);

		// A 90 pixel drag to the right turns the camera a quarter round (0,5,0), looking at it.
		Host.MousePosition = new Vector3(100, 100, 0);
		// The press, the 90 pixel move and the release each get their own frame, so the cycler
		// sees one held drag.
		Host.MouseButtons[0] = true;
		Host.Frame();
		Host.MousePosition = new Vector3(190, 100, 0);
		Host.Frame();
		Host.MouseButtons[0] = false;
		Host.Frame();
		Transform view = cycler.MovingCamera.transform;
		// (20,5,-20) lies at the same height as the focus point, about 28.3 m from it in the
		// ground plane.
		Near(new Vector3(20, 5, -20), view.position);
		// The camera must face the point, not just reach the position.
		Near((new Vector3(0, 5, 0) - view.position).normalized, view.forward);
		Assert.Contains("Press left or right arrow key to circle through busses.", Host.GuiLabels);
		// Fails with every exception the host recorded, one per line.
		Play.NoExceptions();
	}

	[Fact]
	public void CameraFlyOrbits_PyramidStacks1496_SwitchBusMovesInput()
	{
		Bare();
		Transform target = Obj("Target", 10, 0, 0).transform;
		CameraFly fly = Obj("FlyCamera").AddComponent<CameraFly>();
		fly.around = target;
		GameObject box = Obj("Box", 0, -100, 0);
		// The box becomes a 1×1×1 box and serves as CreatePyramid's prefab.
		SceneKit.Box(box, 1, 1, 1);
		Obj("Pyramid").AddComponent<CreatePyramid>().prefab = box;
		// BusB and BusC stand 10 and 20 m along x. Only BusA reads input at the start.
		CarControl[] buses = { Obj("BusA").AddComponent<CarControl>(), Obj("BusB", 10).AddComponent<CarControl>(), Obj("BusC", 20).AddComponent<CarControl>() };
		buses[0].readUserInput = true;
		SwitchBus switcher = Obj("Switch").AddComponent<SwitchBus>();
		switcher.Busses = buses;
		switcher.Around = Obj("View").AddComponent<CameraRotateAround>();
		// Around stays disabled. The fact only checks which transform SwitchBus gives it.
		switcher.Around.enabled = false;

		Host.Frame();
		Vector3 before = fly.transform.position;
		// After one second of frames the fly camera must have moved, stayed between 2 and 9 m from
		// the target, and face it.
		Host.Run(1);
		Vector3 p = fly.transform.position;
		Assert.NotEqual(before, p);
		Assert.InRange((p - target.position).magnitude, 2f, 9f);
		Near((target.position - p).normalized, fly.transform.forward);
		// The FPS label is the integer part of 1 / Time.deltaTime for the last frame.
		Assert.Contains("FPS: " + (int)(1f / Time.deltaTime), Host.GuiLabels);
		// Counts the instantiated copies of the prefab.
		Assert.Equal(1496, SceneKit.FindAll("Box(Clone)").Count);

		Play.Do("key PageUp");
		// PageUp moved input from index 0 to 1, so it steps forward.
		Assert.Equal(new[] { false, true, false }, buses.Select(b => b.readUserInput));
		Assert.Same(buses[1].transform, switcher.Around.around);
		// From BusB, two PageDown steps go 1, 0, 2, wrapping to the last bus. One second of
		// Vertical then drives only that bus.
		Play.Do("key PageDown", "wait 0.1", "key PageDown", "axis Vertical 1", "wait 1");
		Assert.Equal(new[] { false, false, true }, buses.Select(b => b.readUserInput));
		Assert.Same(buses[2].transform, switcher.Around.around);
		Assert.True(buses[2].transform.position.z > 1f);
		// BusA no longer reads input, so it never moved along z.
		Assert.Equal(0f, buses[0].transform.position.z);
		Play.NoExceptions();
	}

	[Fact]
	public void InputMapping_BindsKeyAxisButtonOnceEach()
	{
		Bare();
		GameObject go = Obj("Input");
		go.AddComponent<InputManager>();
		InputLayer layer = go.AddComponent<InputLayer>();
		InputMapper mapper = go.AddComponent<InputMapper>();
		// One frame lets all three components start before any mapping is added.
		Host.Frame();
		// Mappings are asked for in the order they are added. Each prompt stays on screen until
		// its input is bound.
		mapper.AddMapping("Throttle", "Press throttle");
		mapper.AddMapping("Steer", "Steer left");
		mapper.AddMapping("Horn", "Press horn");
		bool done = false;
		// The callback sets done once the last mapping is bound.
		mapper.StartMapping(layer, () => done = true);
		Host.Frame();
		Assert.Contains("Press throttle", Host.GuiLabels);

		Host.Keys.Add(KeyCode.W);
		Host.Frame();
		Host.Frame();   // W still held: already bound, so Steer keeps waiting
		Assert.Contains("Steer left", Host.GuiLabels);
		Host.Axes["Axis3"] = -0.5f;   // not past 0.9
		Host.Frame();
		Assert.Contains("Steer left", Host.GuiLabels);
		Host.Axes["Axis3"] = -1f;   // the axis's negative half
		Host.Frame();
		// Button2 binds Horn, the last mapping, so the callback runs.
		Host.Buttons.Add("Button2");
		Host.Frame();
		Assert.True(done);
		// While the bound key, button and negative axis half are held, each reads 1 through the
		// layer. Steer reads 1 from an axis at -1.
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { "Throttle", "Steer", "Horn" }.Select(layer.GetInputValue));

		Host.Keys.Clear();
		Host.Buttons.Clear();
		Host.Axes["Axis3"] = 1f;   // the other half of the axis is not the bound one
		Host.Frame();
		// Brake was never mapped and reads 0 like the released inputs.
		Assert.Equal(new[] { 0f, 0f, 0f, 0f }, new[] { "Throttle", "Steer", "Horn", "Brake" }.Select(layer.GetInputValue));
		// No prompt is left once mapping has finished.
		Assert.Empty(Host.GuiLabels);
		Play.NoExceptions();
	}

	[Fact]
	public void BitmapFont_ParsedAndTextMeshAlignedAndPooled()
	{
		Play.Boot();
		// Unlike Bare, this boots the menu and waits a second, then reads SceneKit.Font.
		Play.Do("wait 1");
		BitmapFont font = SceneKit.Font;
		Assert.Equal("Plain", font.Name);
		// Size, line height and base, in that order.
		Assert.Equal(new[] { 16, 16, 13 }, new[] { font.Size, font.LineHeight, font.Base });
		Assert.Equal(new Vector2(256, 80), font.TextureSize);
		Assert.Equal("PlainFont.png", font.TextureName);
		Assert.Equal(new Vector2(16, 16), font.Characters['A'].Size);

		// "AB" at height 0.16: two glyphs 0.16 wide; 0 centres, 1 ends at the origin, 2 starts there.
		BitmapText[] texts = new[] { 0, 1, 2 }.Select(a => SceneKit.Text(null, "Text" + a, 0, 0, 0, "AB", 0.16f, a)).ToArray();
		Host.Frame();
		// The first eight vertices are the two glyph quads of four corners each. Min and max x are
		// taken per text.
		float[][] xs = texts.Select(t => Quad(t).Take(8).Select(v => v.x).ToArray()).ToArray();
		// Pairs per text: alignment 0 gives -0.16 to 0.16, alignment 1 gives -0.32 to 0, alignment
		// 2 gives 0 to 0.32.
		Assert.Equal(new[] { -0.16f, 0.16f, -0.32f, 0f, 0f, 0.32f }, xs.SelectMany(x => new[] { x.Min(), x.Max() }), new FloatNear());
		// 0.32 is two glyphs of 0.16. After a frame, "ABC" gives three glyphs, 0.48.
		Assert.Equal(0.32f, texts[2].GetWidth(), 4);
		texts[2].Text = "ABC";
		Host.Frame();
		Assert.Equal(0.48f, texts[2].GetWidth(), 4);

		Mesh mesh = texts[0].GetComponent<MeshFilter>().sharedMesh;
		UnityEngine.Object.Destroy(texts[0].gameObject);
		// Destroying a text hands its mesh to FreeMeshes within the frame.
		Host.Frame();
		Assert.Contains(mesh, BitmapText.FreeMeshes);
		BitmapText next = SceneKit.Text(null, "Next", 0, 0, 0, "C", 0.16f);
		// A new text takes the pooled mesh back instead of making one, leaving the pool empty.
		Assert.Same(mesh, next.GetComponent<MeshFilter>().sharedMesh);
		Assert.Empty(BitmapText.FreeMeshes);
		Play.NoExceptions();
	}

	/// <summary>
	/// Tolerant float equality for Assert.Equal over sequences.
	/// </summary>
	internal class FloatNear : IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-4f; }
		/// <summary>
		/// A constant hash keeps every pair that Equals calls near in the same bucket. Any other
		/// hash could split such pairs.
		/// </summary>
		public int GetHashCode(float f) { return 0; }
	}

	[Fact]
	public void Sprite_QuadFromFrame_Alignment_Flip_Clip_SharedMaterial()
	{
		Bare();
		// Both sprites are 2×1. a shows Level02.png and b starts with no frame.
		JALRAVEX_Sprite a = SceneKit.Sprite(null, "A", "Level02.png", 0, 0, 0, 2, 1);
		JALRAVEX_Sprite b = SceneKit.Sprite(null, "B", null, 0, 0, 0, 2, 1);
		b.FrameNum = 5;
		b.HorizontalAlignment = 0;
		b.VerticalAlignment = 0;
		b.FrameName = "NoSuchFrame.png";   // unknown: the frame stays
		Host.Frame();
		// The unknown name left frame 5 in place, so FrameName reads back frame 5's name.
		Assert.Equal(SceneKit.FrameNames[5], b.FrameName);
		Near(new Vector3(-1, 0.5f, 0), Quad(a)[0]);   // centred: top left
		Near(new Vector3(1, -0.5f, 0), Quad(a)[3]);
		Near(new Vector3(0, 0, 0), Quad(b)[2]);        // left/bottom: bottom left at the origin
		Near(new Vector3(2, 1, 0), Quad(b)[1]);
		// Sprites with the same shader share one atlas material.
		Assert.Same(a.renderer.sharedMaterial, b.renderer.sharedMaterial);

		a.FlipHorizontal = true;
		b.ClipWidth = 0.5f;
		b.ShaderName = "Diffuse";
		Host.Frame();
		// Flipping a moves vertex 0 from x -1 to x 1.
		Near(new Vector3(1, 0.5f, 0), Quad(a)[0]);
		// Clipping b to half width puts its top right at x 1, and the uv there at 0.5.
		Near(new Vector3(1, 1, 0), Quad(b)[1]);
		Assert.Equal(0.5f, b.GetComponent<MeshFilter>().sharedMesh.uv[1].x, 4);
		// Changing b's shader gives it a material of its own, the one the atlas hands out for
		// Diffuse.
		Assert.NotSame(a.renderer.sharedMaterial, b.renderer.sharedMaterial);
		Assert.Equal("Diffuse", b.renderer.sharedMaterial.shader.name);
		Assert.Same(b.renderer.sharedMaterial, SceneKit.Atlas.GetShaderMaterial("Diffuse", "", 0));
		SceneKit.Atlas.TextureImages[0] = new Texture2D(4, 4);   // the atlas image is replaced
		// The atlas material picks up the replaced image, not the one it was built with.
		Assert.Same(SceneKit.Atlas.TextureImages[0], SceneKit.Atlas.GetShaderMaterial("Diffuse", "", 0).GetTexture("_MainTex"));
		Play.NoExceptions();
	}

	[Fact]
	public void Tweens_RunOnUnscaledTimeWhilePaused()
	{
		Bare();
		// With scaled time stopped, tweens can only advance on unscaled time.
		Time.timeScale = 0;
		int completed = 0;
		Interpolator a = new Interpolator(Transition.QUAD_EASEOUT) { OnComplete = v => completed++ };
		Interpolator b = new Interpolator();
		a.To(0, 10, 1f);
		b.value = 2;
		// b eases linearly from 2 to 6, so it reads 4 at half time.
		b.To(6, 1f);   // from its current value
		Host.Run(0.5f);
		Assert.InRange(a.value, 7.45f, 7.55f);   // quad ease-out at half time: 0.75
		Assert.InRange(b.value, 3.95f, 4.05f);
		Host.Run(0.6f);
		// 1.1 s is past the 1 s duration, so both land exactly on their targets.
		Assert.Equal(new[] { 10f, 6f }, new[] { a.value, b.value });
		// OnComplete ran once, not once per later frame.
		Assert.Equal(1, completed);
		Assert.False(a.running);
		// A single updater object serves both tweens, and its list is emptied once they finish.
		Assert.Single(SceneKit.FindAll("InterpolationUpdater"));
		Assert.Empty(Play.Find<InterpolationUpdater>().Interpolaters);
		// Scaled time never moved.
		Assert.Equal(0f, Time.time);
		Play.NoExceptions();
	}

	[Fact]
	public void Language_BySystemLanguage_EveryKeyInBothTables()
	{
		Play.Boot(RuntimePlatform.Android, SystemLanguage.German);
		// Opens the input settings from the menu and prints the screen.
		List<string> shown = Play.Do("wait 3", "click SettingsButton", "wait 1", "click InputButton", "wait 1", "screen");
		Assert.Contains("  text ChooseLabel: Wähle deine Steuerung", shown);
		Assert.Equal("german", LanguageTable.CurrentLanguage);

		List<string> keys = new List<string> { "ReverseParking", "Achievement.Next", "Upgrades.Confirmation.Title", "Upgrades.Confirmation.Price",
			"Endscreen.Title.Success", "Endscreen.Title.Failed", "Endscreen.Parked", "Endscreen.Trophy" };
		foreach (string u in new[] { "Engine", "Suspension", "Brakes", "Resistance" }) keys.Add("Upgrades.Confirmation." + u);
		// Each medal name and Jumps need a title and three descriptions.
		foreach (string n in Medals.Names.Concat(new[] { "Jumps" }))
			foreach (string part in new[] { ".Title", ".BronzeDescription", ".SilverDescription", ".GoldDescription" }) keys.Add("Achievement." + n + part);
		Func<IEnumerable<string>> labels = () => SceneKit.AllObjects().Select(o => o.GetComponent<Multilingual>()).Where(m => m != null).Select(m => m.Path);
		keys.AddRange(labels());
		// Labels are collected from the menu scene and again after level 2 is loaded.
		Host.LoadLevel(2);
		keys.AddRange(labels());
		foreach (string language in new[] { "english", "german" })
			foreach (string key in keys) Assert.True(LanguageTable.Languages[language].ContainsKey(key), language + " lacks " + key);

		LanguageTable.CurrentLanguage = string.Empty;
		Host.Language = SystemLanguage.French;
		// With the current language cleared and French as the system language, GetText returns the
		// English text.
		Assert.Equal("Loading world...", LanguageTable.GetText("LoadingTitle"));
		Play.NoExceptions();
	}

	[Fact]
	public void SaveData_TrackerLoadsCountsSavesAndRebuilds()
	{
		Play.Boot(RuntimePlatform.WindowsPlayer);
		// An earlier session's save data.
		PlayerPrefs.SetFloat("Progress_Jumps", 7);
		PlayerPrefs.SetFloat("Progress_Time", 100);
		PlayerData.BusBought(2);
		for (int i = 0; i < 3; i++) PlayerData.AddEngineUpgrade(2);
		PlayerData.SetLevelStars(0, 3);
		PlayerData.SetLevelStars(0, 1);   // a worse result keeps the best
		PlayerData.AddTrophy(4);
		// Four seconds let the tracker load the saved progress.
		Play.Do("wait 4");
		Assert.Equal(7, AchievementTracker.Jumps);
		Assert.Equal(new[] { 2, 3, 3, 1 }, new[] { AchievementTracker.BussesBought, AchievementTracker.UpgradesBought, AchievementTracker.Star, AchievementTracker.Trophies });
		Assert.Equal(1, PlayerData.GetMedal("BussesBought"));   // two buses reach bronze
		Assert.Equal(100f, PlayerData.GetAchievementData("Time"));   // not saved yet
		Play.Do("wait 2");
		// Two seconds later the saved Time has grown past 105, so the tracker has added the time
		// played and saved it.
		Assert.InRange(PlayerData.GetAchievementData("Time"), 105f, 106.1f);

		Assert.Equal(0.6f, CarStats.GetEnginePowerUpgrade(2), 4);   // 0.3 + 3 upgrades of 0.1
		PlayerData.SetBusPrimaryColor(2, new Color(1, 0.5f, 0));
		// The colour comes back through 8-bit channels, so 0.5 reads as 127/255.
		Assert.Equal(new Color(1, 127 / 255f, 0, 1), PlayerData.GetBusPrimaryColor(2));
		Assert.Equal(new Color(1, 0.4f, 0.4f, 1), PlayerData.GetBusSecondaryColor(2));   // the bus's default
		Assert.Equal(30, LevelData.Levels.Count);
		// NeededStars rises strictly from each level to the next, for all 30.
		Assert.True(Enumerable.Range(1, 29).All(i => LevelData.Levels[i].NeededStars > LevelData.Levels[i - 1].NeededStars));
		Play.NoExceptions();
	}

	[Fact]
	public void AdsAndTracking_AdHandsBackToLoader_EventsRecorded()
	{
		Play.Boot();
		PlayerPrefs.SetFloat("Progress_Jumps", 10);   // the Jumps medal is reached at start
		// Opens level 1 from the menu and starts it.
		Play.Do("wait 61", "click StartButton", "wait 2", "click LevelPhoto1", "wait 1", "click PlayButton", "wait 6");
		Assert.Equal(0, AdMob.InterstitialsDisplayed);   // menu to world: no ad
		Assert.Equal(1, AdMob.InterstitialRequests);     // the level start loads one
		// Restarting through the pause menu is what shows the interstitial.
		Play.Do("click OptionsPlayButton", "wait 12", "click PauseButton", "wait 1", "click RestartButton", "wait 1.5");
		Assert.Equal(1, AdMob.InterstitialsDisplayed);
		Assert.Contains("  text Countdown: 3", Play.Do("screen"));   // the loader went on: the level restarted
		Application.Quit();
		// A frame after Quit lets the end of the application be recorded.
		Host.Frame();

		List<string> events = FlurryAndroid.Events.Select(e => e.Name).ToList();
		Assert.Contains("Achievement", events);
		// The restart ended exactly one level, with reason RestartLevel.
		Assert.Equal("RestartLevel", FlurryAndroid.Events.Single(e => e.Name == "EndLevel").Parameters["reason"]);
		Assert.Equal("ApplicationEnd", events.Last());
		// The whole run is a single Flurry session.
		Assert.Single(FlurryAndroid.Sessions);
		Assert.Empty(UnityAnalytics.Events);   // a phone: Flurry only

		Play.NoExceptions();

		// Buying a bus in the garage reports it; off the phone both services record it.
		MenuTests.Boot(RuntimePlatform.WindowsPlayer, 75000);
		Play.Do("wait 2", "click GarageButton", "wait 2", "click ArrowRight", "wait 0.5", "click BuyButton", "wait 1");
		// Flurry gets the bus number as a string. Unity Analytics gets the price as a number.
		Assert.Equal("1", FlurryAndroid.Events.Single(e => e.Name == "BusBought").Parameters["busNumber"]);
		Assert.Equal(75000, UnityAnalytics.Events.Single(e => e.Name == "BusBought").Data["price"]);
		Play.NoExceptions();
	}

	[Fact]
	public void SmallParts()
	{
		// MenuCamera glides from its Start position to the level browser's (x 10).
		Play.Boot();
		MenuCamera menuCamera = Play.Find<MenuCamera>();
		// After three seconds the menu camera is still at its start, x 0.
		Play.Do("wait 3");
		Assert.Equal(0f, menuCamera.transform.position.x);
		Play.Do("click StartButton", "wait 0.5");
		// Half a second after Start it is between the two positions, not jumping.
		Assert.InRange(menuCamera.transform.position.x, 1f, 9.9f);
		Play.Do("wait 1.5");
		Assert.Equal(10f, menuCamera.transform.position.x, 3);
		Play.NoExceptions();

		// The rest of the fact starts again from a bare launch.
		Bare();
		PlayerData.SetLevelStars(0, 3);
		PlayerData.SetLevelStars(1, 1);
		PlayerData.SetLevelStars(6, 2);   // 6 stars: level 7 is open, level 8 (7 stars) locked
		// 125 s shows as 02:05.
		PlayerData.SetLevelTime(6, 125);
		PlayerData.AddTrophy(6);
		LevelPanel panel = LevelPage();
		// Paused, so the spinner, turner and particles must use unscaled time.
		Time.timeScale = 0;
		Obj("Spinner").AddComponent<LoadingIndicator>();
		Rotate turner = Obj("Turner").AddComponent<Rotate>();
		ParticleSystem particles = Obj("Particles").AddComponent<ParticleSystem>();
		particles.gameObject.AddComponent<SimulateParticle>();
		Material[] looks = Enumerable.Range(0, 3).Select(i => SceneKit.NewMaterial("Look" + i)).ToArray();
		RandomBus bus = Obj("RandomBus").AddComponent<RandomBus>();
		bus.renderers = new Renderer[] { SceneKit.Part(bus, "Body"), SceneKit.Part(bus, "Side") };
		bus.materials = looks;
		// The low materials are the looks in reverse order.
		bus.lowMaterials = looks.Reverse().ToArray();
		GameObject game = Obj("MainGame");
		// The MainGame object stays inactive. Only its CarMaterials are used, as the pool
		// RandomColor picks from.
		game.SetActive(false);
		MainGame.Instance = game.AddComponent<MainGame>();
		MainGame.Instance.CarMaterials = looks;
		RandomColor car = Obj("Car").AddComponent<RandomColor>();
		car.renderers = new[] { SceneKit.Part(car, "Body"), SceneKit.Part(car, "Roof") };
		GameObject cone = Obj("Cone", 5, 0.6f, 20);
		Rigidbody body = cone.AddComponent<Rigidbody>();
		ResetOnLevelStart reset = cone.AddComponent<ResetOnLevelStart>();
		UnityEngine.Random.seed = 5;   // RandomBus draws look 1
		Host.Frame();
		// SetStart(6) makes card 0 level index 6 ("07") and card 1 level index 7.
		panel.SetStart(6);
		Play.Do("click Level1", "click Level0", "wait 0.5");   // Level1 (needs 7 stars) is locked

		// The click on the locked card did not change the selection.
		Assert.Equal(0, panel.selectedLevel);
		Assert.True(Child(panel, "Level0/Foreground").renderer.enabled);
		// "--:--" stands for no saved time, and "7" is the stars level index 7 needs.
		Assert.Equal(new[] { "07", "02:05", "--:--", "7" }, new[] { "Level0/LevelNum", "Level0/Time", "Level1/Time", "Level1/LockedText" }.Select(n => Child(panel, n).GetComponent<BitmapText>().Text));
		// Level index 6 has 2 stars and the trophy. It is unlocked and the next card is locked.
		Assert.Equal(new[] { true, true, false, true, false, true }, new[] { "Level0/Star0/Image", "Level0/Star1/Image", "Level0/Star2/Image", "Level0/Trophy/Image", "Level0/Locked", "Level1/Locked" }.Select(n => Child(panel, n).renderer.enabled));
		// The card shows its own level's frame, not Level01.png.
		Assert.Equal("Level07.png", Child(panel, "Level0").GetComponent<JALRAVEX_Sprite>().FrameName);

		float t = Time.unscaledTime;   // time is paused: all three run on unscaled time
		Assert.Equal(t * 120, LoadingIndicator.Rotation, 0.1);   // 120 degrees a second
		Assert.Equal((t - Time.unscaledDeltaTime) * 40, turner.transform.eulerAngles.y, 0.1);   // 40 a second, turned before it adds
		Assert.Equal(t, particles.time, 0.01);
		int look = Array.IndexOf(looks, bus.renderers[0].sharedMaterial);
		Assert.Same(looks[look], bus.renderers[1].sharedMaterial);
		QualityManager.currentQuality = 6;
		bus.RefreshQuality();
		// Quality 6 swaps in the low material at the same look index.
		Assert.Same(bus.lowMaterials[look], bus.renderers[1].sharedMaterial);
		QualityManager.currentQuality = 8;
		bus.RefreshQuality();
		// Quality 8 uses low material 0 whatever look was drawn.
		Assert.Same(bus.lowMaterials[0], bus.renderers[1].sharedMaterial);
		Assert.Contains(car.renderers[0].sharedMaterial, looks);
		Assert.Same(car.renderers[0].sharedMaterial, car.renderers[1].sharedMaterial);
		// RandomColor picks one look for both renderers, then disables itself.
		Assert.False(car.enabled);

		cone.transform.position = new Vector3(9, 0, 25);
		cone.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
		body.velocity = Vector3.one;
		// Reset returns the cone to its start position with identity rotation and zero velocity.
		reset.Reset();
		Near(new Vector3(5, 0.6f, 20), cone.transform.position);
		Assert.Equal(Quaternion.identity, cone.transform.rotation);
		Assert.Equal(Vector3.zero, body.velocity);
		Play.NoExceptions();
	}

	static Transform Child(Component c, string path)
	{
		// Transform.Find takes a slash-separated path below c and returns null when no child
		// matches.
		return c.transform.Find(path);
	}

	/// <summary>A page of six level cards under a GUI camera, each with the parts LevelPanel looks up.</summary>
	static LevelPanel LevelPage()
	{
		Camera gui = SceneKit.GuiCamera(null, "GUICamera");
		GameObject page = SceneKit.Child(gui, "LevelPanel", 0, 0, 2);
		// The page is scaled 0.05, so 10 units between cards are 0.5 in GUI camera space.
		page.transform.localScale = new Vector3(0.05f, 0.05f, 1);
		for (int i = 0; i < 6; i++)
		{
			// Cards sit in a 3×2 grid: x at -10, 0 and 10, y at 6 for the first three and -6 for
			// the rest.
			JALRAVEX_Sprite card = SceneKit.Sprite(page.transform, "Level" + i, "Level01.png", (i % 3 - 1) * 10, i < 3 ? 6 : -6, 0, 6, 6);
			// The 6×6 box, sized like the card, is what clicks on SimpleButton hit.
			SceneKit.Box(card.gameObject, 6, 6);
			card.gameObject.AddComponent<SimpleButton>();
			foreach (string part in new[] { "Background", "Foreground", "Locked" }) SceneKit.Part(card, part);
			foreach (string text in new[] { "LockedText", "LevelNum", "Time" }) SceneKit.Text(card, text, 0, 0, 0);
			// Each holder gets an Image child, the part whose renderer the panel toggles.
			foreach (string holder in new[] { "Trophy", "Star0", "Star1", "Star2" }) SceneKit.Part(SceneKit.Child(card, holder).transform, "Image");
		}
		// LevelPanel is added last, once every card part it looks up exists.
		return page.AddComponent<LevelPanel>();
	}
}
