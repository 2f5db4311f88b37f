// Into the world as the player gets there, then the typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests drive a booted game through text commands sent to Play.Do ("wait", "click", "touch",
/// "key", "screen") and check the singletons and the screen dump it returns. Each test starts with
/// EnterWorld, which reboots through Play.Boot, so state set earlier in a test does not carry into
/// the next run; loops over platforms rely on this. The helper properties and methods below read
/// live singletons on every call, so they follow the current level and bus. Screen lines carry a
/// two-space indent, which the assertions include. Every run ends with Play.NoExceptions.
/// </summary>
public class WorldTests
{
	internal const RuntimePlatform Win = RuntimePlatform.WindowsPlayer, Android = RuntimePlatform.Android;

	/// <summary>A fresh launch (saved data set by prefs), menu: Start, the level's card (pick),
	/// Play; the first run's control choice (choice, then OptionsPlay), tutorial and countdown.
	/// Returns what the control choice screen showed.</summary>
	internal static List<string> EnterWorld(RuntimePlatform platform = Android, Action prefs = null, string[] choice = null,
		SystemLanguage language = SystemLanguage.English, params string[] pick)
	{
		// Boot comes first so the prefs callback writes into the freshly booted game, before any
		// menu command runs.
		Play.Boot(platform, language);
		if (prefs != null) prefs();
		Play.Do("wait 3", "click StartButton", "wait 2");
		// When pick is omitted, params gives an empty array and the first level card is clicked;
		// the first test's pick "click LevelPhoto2" selects level index 1.
		Play.Do(pick.Length > 0 ? pick : new[] { "click LevelPhoto1" });
		// The screen is captured here, before the choice commands run, so the returned lines are
		// the control choice screen itself.
		List<string> shown = Play.Do("wait 1", "click PlayButton", "wait 8", "screen");
		// A null choice becomes an empty command list, so the choice screen is left as it is.
		Play.Do(choice ?? new string[0]);
		Play.Do("click OptionsPlayButton", "wait 9.5");
		return shown;
	}

	/// <summary>
	/// The index is re-read on every access, so this always names the bus that is active at that
	/// moment.
	/// </summary>
	internal static Transform Bus { get { return CarSwitcher.Instance.Busses[CarSwitcher.Instance.BusNum].transform; } }
	/// <summary>
	/// Only the z distance from the current level's start is measured; right after a restart it
	/// reads exactly 0.
	/// </summary>
	internal static float Ahead { get { return Bus.position.z - WorldScene.LevelStart(MainGame.Instance.LevelNum).z; } }
	/// <summary>
	/// Windows reads money from PlayerData, while every other platform reads the store inventory
	/// balance, so assertions must use the same platform that was booted.
	/// </summary>
	internal static int Cash(RuntimePlatform p) { return p == Win ? PlayerData.GetMoney() : StoreInventory.GetItemBalance("currency_cash"); }
	/// <summary>
	/// List.Contains compares whole lines, so the text must match the full line after the two-space
	/// indent.
	/// </summary>
	internal static bool Shows(string line) { return Play.Do("screen").Contains("  " + line); }
	/// <summary>Level 0: throttle, brake, stop with the bus in the goal zone.</summary>
	internal static void Park() { Play.Do("touch ThrottleArea 3", "touch BrakeArea 2.1", "wait 1"); }
	/// <summary>
	/// The 4 s wait lets the end screen come up, and callers then click its buttons straight away.
	/// </summary>
	internal static void Fail() { MainGame.Instance.Health = 0; Play.Do("wait 4"); }
	/// <summary>A copy of a scene object (its scripts off) standing that far ahead of level 0's start.</summary>
	internal static GameObject Put(GameObject original, float ahead)
	{
		GameObject copy = (GameObject)UnityEngine.Object.Instantiate(original);
		// Disabling every MonoBehaviour leaves the copy as static scenery with its colliders still
		// present.
		foreach (MonoBehaviour b in copy.GetComponents<MonoBehaviour>()) b.enabled = false;
		// The copy keeps the original's height and sits at the x of level 0's start, so it lies in
		// the bus's path.
		copy.transform.position = WorldScene.LevelStart(0) + new Vector3(0, original.transform.position.y, ahead);
		copy.SetActive(true);
		return copy;
	}
	internal static GameObject Cone { get { return LevelSwitcher.Instance.Levels[0].transform.Find("Cone").gameObject; } }
	/// <summary>
	/// Entries come in recorded order as "level:reason", for example "0:successNextLevel".
	/// </summary>
	internal static string[] EndLevelReasons() { return FlurryAndroid.Events.Where(e => e.Name == "EndLevel").Select(e => e.Parameters["level.num"] + ":" + e.Parameters["reason"]).ToArray(); }

	[Fact]
	public void LevelStart_PlacesLevelAsksControlsThenTutorialAndCountdown()
	{
		// Stars0 is saved before the menu opens, and the second card starts level index 1, as the
		// level checks below confirm.
		var choice = EnterWorld(prefs: () => PlayerPrefs.SetInt("Stars0", 1), pick: "click LevelPhoto2");
		Assert.Contains("  text ChooseTitle: Choose your controls", choice);
		Assert.Contains("  button OptionsPlayButton", choice);
		Assert.True(PlayerData.WasInOptions());
		Assert.True(LevelSwitcher.Instance.Levels[1].activeSelf);
		Assert.False(LevelSwitcher.Instance.Levels[0].activeSelf);
		Vector3 start = WorldScene.LevelStart(1);
		Assert.Equal(start, Bus.position);
		// The goal zone is placed straight ahead of the start along z, GoalDistance(1) away.
		Assert.Equal(start + new Vector3(0, 0, WorldScene.GoalDistance(1)), GoalZone.Instance.transform.position);
		// Level 1 allows 85 s; tutorial (5 s) and countdown (3.3 s) hold the clock.
		Assert.InRange(MainGame.Instance.TimeLeft, 83.5f, 85.1f);
		// Only sounds starting with "Beep" are kept, and the order matters: two Beep01 and then
		// one Beep02.
		Assert.Equal(new[] { "Beep01", "Beep01", "Beep02" }, Host.Sounds.Where(s => s.StartsWith("Beep")).ToArray());
		var screen = Play.Do("screen");
		Assert.Contains("  button PauseButton", screen);
		// 01:23 means about 83 of the 85 seconds remain once play starts.
		Assert.Contains("  text TimeText: 01:23", screen);
		Play.NoExceptions();
	}

	[Fact]
	public void BusSetup_SavedBusTunedFromUpgradesAndWheels()
	{
		EnterWorld(prefs: () =>
		{
			PlayerData.SetSelectedBus(2);
			PlayerData.BusBought(2);
			PlayerData.SetWheels(2, 4);
			PlayerData.AddSuspensionUpgrade(2);
			PlayerData.AddSuspensionUpgrade(2);
			PlayerData.AddResistanceUpgrade(2);
		});
		CarSwitcher s = CarSwitcher.Instance;
		Assert.True(s.Busses[2].activeSelf);
		Assert.False(s.Busses[0].activeSelf);
		CarControl cc = s.Busses[2].GetComponent<CarControl>();
		// Each value is the upgrade stat minus a base, so a stat equal to its base leaves the
		// default: grip 0.23 gives friction grip 800.
		float grip = CarStats.GetGrip(2) - 0.23f, susp = CarStats.GetSuspensionUpgrade(2) - 0.25f, power = CarStats.GetEnginePowerUpgrade(2) - 0.2f;
		Assert.Equal(800f + grip * 400f, cc.SidewaysWheelFriction.grip, 2);
		Assert.Equal(2000f + susp * 500f, cc.WheelFL.suspensionSpring.damper, 2);
		Assert.Equal(21000f + susp * 5000f, cc.WheelRR.suspensionSpring.spring, 2);
		// The second CarAntiRollBar on the bus is checked, and it depends on grip and engine power
		// together.
		Assert.Equal(80000f + grip * 10000f + power * 40000f, cc.GetComponents<CarAntiRollBar>()[1].AntiRoll, 1);
		Assert.Equal(CarStats.GetResistanceUpgrade(2) * 0.5f, MainGame.DamageReduction, 4);
		// The saved wheels choice 4 selects CarWheels[4] as the rear-right wheel mesh.
		Assert.Same(s.CarWheels[4], cc.GetComponent<CarVisuals>().MeshRR.GetComponent<MeshFilter>().sharedMesh);
		Play.Do("touch ThrottleArea 1");
		Assert.True(Ahead > 1.5f);
		Play.NoExceptions();
	}

	[Fact]
	public void Driving_PedalsAndControllerReachBusHudShowsIt()
	{
		EnterWorld();
		Play.Do("touch ThrottleArea 1.5");
		// Distance and speed are sampled right after 1.5 s of throttle, before the HUD is read.
		float z = Ahead, v = Bus.rigidbody.velocity.magnitude;
		Assert.InRange(z, 3f, 6f);
		var screen = Play.Do("screen");
		// The number starts after the 18-character prefix "  text SpeedText: ".
		int mph = int.Parse(screen.Single(l => l.StartsWith("  text SpeedText: ")).Substring(18));
		// The tolerance is asymmetric: the HUD may read up to 1.5 below the scaled speed but only
		// 0.5 above it.
		Assert.InRange(mph, v * 2.2374146f - 1.5f, v * 2.2374146f + 0.5f);
		Assert.Contains("  text SpeedUnitText: mph", screen);
		// Level 0 starts with about 60 s, so 00:57 remains after this drive.
		Assert.Contains("  text TimeText: 00:57", screen);
		Assert.Contains("  text HealthText: 100", screen);
		// The needle must sit 40 to 60 degrees away from a 200 degree turn about the z axis.
		float needle = Quaternion.Angle(MainGame.Instance.SpeedNeedle.localRotation, Quaternion.AngleAxis(200, Vector3.forward));
		Assert.InRange(needle, 40f, 60f);
		Play.Do("touch BrakeArea 0.5");
		Assert.True(Bus.rigidbody.velocity.magnitude < v - 2f);
		Play.Do("touch Controller 1 200");
		Assert.Equal(1f, Bus.GetComponent<CarControl>().steerInput);   // the knob at full right
		Assert.True(Bus.forward.x > 0.1f);
		Play.NoExceptions();

		// A second boot with German shows the speed unit in km/h.
		EnterWorld(language: SystemLanguage.German);
		Play.Do("touch ThrottleArea 1.5");
		Assert.True(Shows("text SpeedUnitText: km/h"));
		Bus.position += Vector3.up * 3;   // airborne for 0.5 s: one jump
		Play.Do("wait 0.5");
		Bus.position -= Vector3.up * 3;
		Play.Do("wait 0.1");
		z = Ahead;
		Fail();
		// Miles driven times 1609.34 gives metres, which must fall within 10% of the z distance
		// covered.
		Assert.InRange(AchievementTracker.MilesDriven * 1609.34f, z * 0.9f, z * 1.1f);
		Assert.Equal(1, AchievementTracker.Jumps);
		Play.NoExceptions();
	}

	[Fact]
	public void Parking_EndsLevelSavesRewardAndCountsUp()
	{
		foreach (RuntimePlatform p in new[] { Win, Android })
		{
			// The Fast medal is preset to tier 3 before the level starts.
			EnterWorld(p, () => PlayerData.SetMedal("Fast", 3));
			Park();
			Assert.True(GoalZone.Instance.IsInside());
			// Right after parking the menu button is not on screen yet; the end screen only
			// appears after the 4 s wait below.
			Assert.DoesNotContain("  button MenuButton", Play.Do("screen"));
			float left = MainGame.Instance.TimeLeft;
			// The reward scales with the time left out of 60.1 s: with 45.075 s left, (0.75 - 0.5)
			// / 0.5 = 0.5, so 750 + 375 + 250 + 150 = 1525.
			int money = (int)(750f + 750f * (left / 60.1f - 0.5f) / 0.5f + 250f + 150f);
			Assert.InRange(Cash(p), money - 1, money + 2);
			// The store of the other platform stays empty, so only the booted platform's store is
			// paid.
			Assert.Equal(0, Cash(p == Win ? Android : Win));
			Assert.Equal(3, PlayerData.GetLevelStars(0));
			// The saved time is the elapsed time truncated to whole seconds, and the end screen
			// formats it with ParseTime.
			Assert.Equal((int)(60.1f - left), PlayerData.GetLevelTime(0));
			Assert.Equal(1f, PlayerData.GetAchievementData("TimesParked"));
			var screen = Play.Do("wait 4", "screen");
			Assert.Contains("  text MoneyText: " + Cash(p), screen);
			Assert.Contains("  text TimeText: " + LevelPhoto.ParseTime((int)(60.1f - left)), screen);
			Assert.Contains("  button NextButton", screen);
			EndScreen end = EndScreen.Instance;
			Assert.True(end.Star0.renderer.enabled && end.Star1.renderer.enabled && end.Star2.renderer.enabled);
			Play.NoExceptions();
		}
	}

	[Fact]
	public void Failing_HealthOrTimeOutShowsFailedWithoutReward()
	{
		foreach (RuntimePlatform p in new[] { Android, Win })
		{
			EnterWorld(p);
			// On Android, 22 cones stand 2 m apart from 10 m to 52 m ahead, so the drive wears
			// health down.
			if (p == Android) for (int k = 0; k < 22; k++) Put(Cone, 10 + 2 * k);   // a row of cones
			Play.Do("touch ThrottleArea " + (p == Android ? 5 : 2));   // takes the first dollar
			// Android fails through damage; Windows sets the clock to 0.5 s, which runs out during
			// the 4 s wait.
			if (p == Android) Assert.True(MainGame.Instance.Health <= 0);
			else MainGame.Instance.TimeLeft = 0.5f;
			var screen = Play.Do("wait 4", "screen");
			Assert.Contains("  text TitleText: " + LanguageTable.GetText("Endscreen.Title.Failed"), screen);
			Assert.Contains("  button RestartButton", screen);
			Assert.DoesNotContain(screen, l => l.StartsWith("  text MoneyText"));
			// The dollar picked up on the way is not paid out when the level fails.
			Assert.Equal(0, Cash(p));
			Assert.Equal(0, PlayerData.GetLevelStars(0));
			Play.NoExceptions();
		}
	}

	[Fact]
	public void EndScreenButtons_NextRestartMenuReportLevel()
	{
		EnterWorld(prefs: () => PlayerPrefs.SetInt("Stars0", 1));
		// Failing level 0 still gives a Next button, which loads level 1 after 2.5 s.
		Fail();
		Play.Do("click NextButton", "wait 2.5");
		Assert.Equal(1, MainGame.Instance.LevelNum);
		Assert.True(LevelSwitcher.Instance.Levels[1].activeSelf);
		Play.Do("wait 4");
		Fail();
		// The restart button is addressed through EndScreen, and the restarted level 1 gets its 85
		// s clock back.
		Play.Do("click EndScreen/RestartButton", "wait 2.5");
		Assert.Equal(1, MainGame.Instance.LevelNum);
		Assert.InRange(MainGame.Instance.TimeLeft, 84f, 85.1f);
		Play.Do("wait 4");
		Fail();
		Play.Do("click MenuButton", "wait 3");
		// The menu button loads scene 1, the scene the menu runs in.
		Assert.Equal(1, Application.loadedLevel);
		// Each end-screen choice logs one EndLevel event, whose reason names the button even
		// though the levels were failed.
		Assert.Equal(new[] { "0:successNextLevel", "1:successRestartLevel", "1:successToMenu" }, EndLevelReasons());
		Play.NoExceptions();

		// Four arrow clicks and then the sixth card reach level 29, as asserted below.
		EnterWorld(prefs: () => { for (int i = 0; i < 22; i++) PlayerPrefs.SetInt("Stars" + i, 3); PlayerData.SetMedal("Star", 2); },
			pick: new[] { "click ArrowRight", "wait 0.7", "click ArrowRight", "wait 0.7", "click ArrowRight", "wait 0.7", "click ArrowRight", "wait 0.7", "click LevelPhoto6" });
		Assert.Equal(29, MainGame.Instance.LevelNum);
		Fail();
		// Next on level 29 leads to the menu, not to a further level.
		Play.Do("click NextButton", "wait 3");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(new[] { "29:successToMenu" }, EndLevelReasons());
		Play.NoExceptions();
	}

	[Fact]
	public void Dollars_PayFiftyOnceAndQuickFindsAddUp()
	{
		EnterWorld();
		Play.Do("touch ThrottleArea 2");
		Assert.True(Shows("text DollarText: +50$"));
		// Pickups made while the popup is still showing add to its total: 50, then 150.
		Play.Do("touch ThrottleArea 1", "wait 0.5");   // two more dollars while the popup shows
		Assert.True(Shows("text DollarText: +150$"));
		Assert.Equal(150, MainGame.CollectedMoney);
		Assert.Equal(150, AchievementTracker.MoneyFound);
		Dollar first = LevelSwitcher.Instance.Levels[0].GetComponent<LevelComponent>().Dollars[0];
		// A collected dollar has both its collider and its renderer turned off, so it cannot pay
		// twice.
		Assert.False(first.collider.enabled || first.renderer.enabled);
		Play.NoExceptions();
	}

	[Fact]
	public void Trophy_PickupSavesShowsNumberCountsOnce()
	{
		EnterWorld();
		Play.Do("touch ThrottleArea 4", "wait 1");
		Assert.True(PlayerData.GetTrophy(0));
		Assert.True(MainGame.Instance.TrophyFound);
		Assert.Equal(1, AchievementTracker.Trophies);
		Assert.True(Shows("text Number: 01"));
		// The trophy object is deactivated after pickup.
		Assert.False(LevelSwitcher.Instance.Levels[0].GetComponent<LevelComponent>().trophy.gameObject.activeSelf);
		Play.NoExceptions();

		// When the trophy was saved earlier, picking it up again still counts just once in this
		// run.
		EnterWorld(prefs: () => PlayerData.AddTrophy(0));   // found before
		Play.Do("touch ThrottleArea 4", "wait 1");
		Assert.True(MainGame.Instance.TrophyFound);
		Assert.Equal(1, AchievementTracker.Trophies);
		Play.NoExceptions();
	}

	[Fact]
	public void Medals_TierPaysOnceBannerShowsThenEndScreen()
	{
		foreach (RuntimePlatform p in new[] { Win, Android })
		{
			EnterWorld(p, () => PlayerData.SetAchievementData("MoneyFound", 950));
			// 950 plus two 50-dollar pickups makes 1050, which crosses the first MoneyFound tier.
			Play.Do("touch ThrottleArea 2.5");   // two dollars: 1050
			Assert.Equal(1, PlayerData.GetMedal("MoneyFound"));
			// The medal tier pays 250, and one banner waits in Medal.waiting.
			Assert.Equal(250, Cash(p));
			Assert.Single(Medal.waiting);
			MainGame.Instance.Health = 0;
			// After 1.6 s the banner is showing and the end screen title is not there yet.
			var banner = Play.Do("wait 1.6", "screen");
			Assert.Contains("  text Money: 250", banner);
			Assert.Contains("  text Title: " + LanguageTable.GetText("Achievement.MoneyFound.Title"), banner);
			Assert.DoesNotContain(banner, l => l.StartsWith("  text TitleText"));
			// Three seconds later the banner has gone and the end screen title is shown.
			var end = Play.Do("wait 3", "screen");
			Assert.DoesNotContain("  text Money: 250", end);
			Assert.Contains(end, l => l.StartsWith("  text TitleText"));
			Play.NoExceptions();
		}
	}

	[Fact]
	public void PauseMenu_FreezesResumesSettingsRestartBack()
	{
		EnterWorld();
		Play.Do("touch ThrottleArea 2", "click PauseButton", "wait 1");
		float z = Ahead, left = MainGame.Instance.TimeLeft;
		var screen = Play.Do("wait 1", "screen");
		// While paused, both the bus position and the clock stay exactly the same.
		Assert.Equal(z, Ahead);
		Assert.Equal(left, MainGame.Instance.TimeLeft);
		foreach (string b in new[] { "Start", "Restart", "Settings", "Back" }) Assert.Contains("  button " + b + "Button", screen);
		Play.Do("click NewPauseMenu/StartButton", "wait 1.5");
		// Resuming lets the bus move again, more than 2 m in 1.5 s.
		Assert.True(Ahead > z + 2);
		Play.Do("click PauseButton", "wait 1", "click SettingsButton", "wait 1");
		screen = Play.Do("screen");
		foreach (string b in new[] { "Sound", "Input", "OptionsBack" }) Assert.Contains("  button " + b + "Button", screen);
		Play.Do("click OptionsBackButton", "wait 1.2", "click NewPauseMenu/RestartButton", "wait 2.5");
		// Restart puts the bus back at the start, gives level 0 its full time and re-enables the
		// collected dollar.
		Assert.Equal(0f, Ahead);
		Assert.InRange(MainGame.Instance.TimeLeft, 59f, 60.1f);
		Assert.True(LevelSwitcher.Instance.Levels[0].GetComponent<LevelComponent>().Dollars[0].collider.enabled);
		// The pause menu's Back button loads scene 1.
		Play.Do("wait 4", "click PauseButton", "wait 1", "click BackButton", "wait 3");
		Assert.Equal(1, Application.loadedLevel);
		Play.NoExceptions();
	}

	[Fact]
	public void ReverseHint_ShownInsideTriggerHiddenAfter()
	{
		EnterWorld();
		Play.Do("touch ThrottleArea 4", "wait 0.5");
		// The hint shows while the bus is inside the trigger and is gone 2 s later.
		Assert.True(Shows("text ReverseParking: " + LanguageTable.GetText("ReverseParking")));
		Play.Do("wait 2");
		Assert.False(Shows("text ReverseParking: " + LanguageTable.GetText("ReverseParking")));
		Play.NoExceptions();
	}

	[Fact]
	public void Traffic_SpawnsPastFarPlaneFollowsRingPoolsAndAutoCarFallsLoose()
	{
		EnterWorld();
		Transform cam = Camera.main.transform;
		var seen = new Dictionary<TrafficCar, Vector3>();
		for (int f = 0; f < 150; f++)
		{
			Host.Frame();
			foreach (TrafficCar c in UnityEngine.Object.FindObjectsOfType<TrafficCar>())
			{
				if (seen.ContainsKey(c)) continue;
				// Each car is checked only on the frame it is first seen, and it must appear 108
				// to 115 units from the camera.
				Assert.InRange(Vector3.Distance(c.Body.position, cam.position), 108f, 115f);
				seen[c] = c.Body.position;
			}
		}
		Assert.True(seen.Count >= 3);
		foreach (TrafficCar c in seen.Keys) Assert.Equal(-100f, c.Body.position.x, 0);   // on the ring
		Assert.Contains(seen.Keys, c => c.Body.position.z < seen[c].z - 30);             // along it
		Bus.position = new Vector3(80, 0, 80);   // the camera follows: every car is now far away
		Play.Do("wait 3");
		// Cars left more than 125 units from the camera are no longer active.
		Assert.DoesNotContain(seen.Keys, c => c.gameObject.activeSelf && Vector3.Distance(c.Body.position, cam.position) > 125);
		TrafficCar[] now = UnityEngine.Object.FindObjectsOfType<TrafficCar>();
		Assert.NotEmpty(now);
		Assert.All(now, c => Assert.True(seen.ContainsKey(c)));   // spawned from the pool
		AutoDriving car = Play.Find<AutoDriving>();
		Vector3 at = car.transform.position;
		Play.Do("wait 0.5");
		// The auto-driving car moves 7.5 units along x in 0.5 s.
		Assert.Equal(7.5f, car.transform.position.x - at.x, 1);
		// Placing the bus beside the car makes the car's rigidbody non-kinematic.
		Bus.position = car.transform.position + new Vector3(3, -1, 0);
		Play.Do("wait 0.1");
		Assert.False(car.rigidbody.isKinematic);
		GameObject twoWheels = SceneKit.Child((GameObject)null, "TwoWheelCar", 0, 0, 0);
		SceneKit.Child(twoWheels, "WheelL", -1, 0, 0);
		SceneKit.Child(twoWheels, "WheelR", 1, 0, 0);
		twoWheels.AddComponent<AutoDriving>();
		Play.Do("wait 0.2");
		Assert.Equal(5f, twoWheels.transform.position.z, 0);   // a car with fewer than four wheels runs too
		Play.NoExceptions();
	}

	[Fact]
	public void LoadingQualityColliders_FadeAppliedLevelNearColliders()
	{
		EnterWorld(prefs: () => QualityManager.currentQuality = 1);
		// Quality setting 1 maps to Unity quality level 4, with fog turned on.
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		Assert.True(RenderSettings.fog);
		var barriers = Play.Find<ColliderUpdater>().Colliders.Select(z => z.l[0].enabled).ToArray();
		// The colliders at indices 0, 1, 4 and 5 are enabled, while those at 10 and 15 are not.
		Assert.True(barriers[0] && barriers[1] && barriers[4] && barriers[5]);
		Assert.False(barriers[10] || barriers[15]);
		Renderer back = LevelLoader.Instance.Background;
		Play.Do("click PauseButton", "wait 1", "click NewPauseMenu/RestartButton", "wait 0.1");
		// At 0.1 s after the restart the background is partly faded in, with alpha between 0.2 and
		// 0.8.
		Assert.InRange(back.material.GetColor("_Color").a, 0.2f, 0.8f);
		// Half a second later, only loader lines remain on screen besides the header.
		Assert.Equal(new[] { "screen:" }, Play.Do("wait 0.5", "screen").Where(l => !l.Contains("Loader")).ToArray());
		Play.Do("wait 2");
		Assert.False(back.enabled);
		var ev = FlurryAndroid.Events.Single(e => e.Name == "EndLevel");
		// Each comma-separated fps value is parsed with the invariant culture and must equal 30.
		foreach (string fps in ev.Parameters["quality.fps"].Split(',')) Assert.Equal(30f, float.Parse(fps, System.Globalization.CultureInfo.InvariantCulture), 2);
		Play.NoExceptions();
	}

	[Fact]
	public void Camera_FollowsBusCSwitchesViewADTurn()
	{
		EnterWorld();
		Transform cam = Camera.main.transform;
		Play.Do("touch ThrottleArea 1");
		// The chase view sits 6 units above the bus and 10 units behind it.
		Assert.True((cam.position - (Bus.position + new Vector3(0, 6, 0) - Bus.forward * 10)).magnitude < 0.5f);
		Play.Do("key C");
		// Key C switches to a view 9 units in front of the bus, and a second C switches back.
		Assert.True((cam.position - (Bus.position + Bus.forward * 9)).magnitude < 0.5f);
		Play.Do("wait 0.1", "key C", "wait 0.1");
		Vector3 behind = cam.position - Bus.position;
		// Holding D for a second moves the camera more than 3 units around the bus.
		Host.Keys.Add(KeyCode.D);
		Play.Do("wait 1");
		Host.Keys.Remove(KeyCode.D);
		Assert.True((cam.position - Bus.position - behind).magnitude > 3f);   // turned round the bus
		Play.NoExceptions();
	}
}
