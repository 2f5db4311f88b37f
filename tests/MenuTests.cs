// The menu's screens, each from a fresh launch through the start's commands.
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// Each screen is reached from a fresh launch by Play.Do commands such as "click", "wait" and
/// "screen", then checked through the screen dump, the saved PlayerData and components found in the
/// scene.
/// </summary>
public class MenuTests
{
	const RuntimePlatform Win = RuntimePlatform.WindowsPlayer, Android = RuntimePlatform.Android;

	/// <summary>A fresh launch with a clean store, holding that much cash on the platform's path.</summary>
	internal static void Boot(RuntimePlatform platform, int cash = 0)
	{
		Play.Boot(platform);
		// Windows keeps cash under the PlayerPrefs key Money; other platforms hold it as the
		// currency_cash item of the Soomla inventory, which is also where Cash reads it.
		if (platform == Win) PlayerPrefs.SetInt("Money", cash);
		else StoreInventory.GiveItem("currency_cash", cash);
	}

	internal static int Cash()
	{
		// The platform chosen at Boot picks which store is read, so both paths report the same
		// amount.
		return Host.Platform == Win ? PlayerData.GetMoney() : StoreInventory.GetItemBalance("currency_cash");
	}

	/// <summary>
	/// The screen dump lists each shown item on a line indented by two spaces, so the prefix is
	/// part of each match.
	/// </summary>
	internal static bool Shows(string line) { return Play.Do("screen").Contains("  " + line); }

	[Fact]
	public void Intro_AnimatesInAndShowsSavedMoneyAndStars()
	{
		// Both platforms run, since each keeps the money in its own store.
		foreach (RuntimePlatform p in new[] { Win, Android })
		{
			// An earlier run's money and stars, read back from the PlayerPrefs file at this launch.
			Boot(p, 1234567);
			PlayerPrefs.SetInt("Stars0", 3);
			PlayerPrefs.SetInt("Stars1", 2);
			// Relaunching makes the menu read the values at startup rather than after they change.
			Play.Relaunch(p);
			// Half a second in, the intro has not yet brought the buttons in; by two seconds all
			// five are shown.
			Assert.DoesNotContain("  button StartButton", Play.Do("wait 0.5", "screen"));
			var screen = Play.Do("wait 1.5", "screen");
			foreach (string b in new[] { "Start", "Garage", "Trophy", "Settings", "Exit" }) Assert.Contains("  button " + b + "Button", screen);
			// 1234567 is grouped as 1.234.567, and the stars add up to 3 + 2 = 5.
			Assert.Contains("  text MoneyText: 1.234.567", screen);
			Assert.Contains("  text StarsText: 5", screen);
			NewMainMenu menu = Play.Find<NewMainMenu>();
			// These are the values the intro ends on: the logo at height 0.444 and the background
			// at half alpha, both to two decimals.
			Assert.Equal(0.444f, menu.Logo.transform.localPosition.y, 2);
			Assert.Equal(0.5f, menu.Background.renderer.material.GetColor("_Color").a, 2);
			Play.NoExceptions();
		}
	}

	[Fact]
	public void LevelBrowser_ShowsCardsSelectsUnlockedAndPages()
	{
		Boot(Win);
		// Level 0 has 3 stars, 75 seconds and a trophy; 75 seconds show as 01:15, and level 1,
		// with no time, as --:--.
		PlayerPrefs.SetInt("Stars0", 3);
		PlayerPrefs.SetInt("Time0", 75);
		PlayerPrefs.SetInt("Trophy0", 1);
		var screen = Play.Do("wait 2", "click StartButton", "wait 2", "screen");
		LevelSelection sel = Play.Find<LevelSelection>();
		Assert.True(sel.FirstLevels[0].Star3.enabled && sel.FirstLevels[0].Trophy.enabled);
		Assert.False(sel.FirstLevels[1].Star1.enabled);
		Assert.Equal(new[] { "01:15", "--:--" }, new[] { sel.FirstLevels[0].Time.Text, sel.FirstLevels[1].Time.Text });
		Assert.DoesNotContain("  text NeededStars: 3", screen); // 3 stars open level 4 ...
		Assert.Contains("  text NeededStars: 4", screen);       // ... not level 5
		// Level photo 5 still needs 4 stars, so clicking it selects nothing and no Play button
		// appears.
		Play.Do("click LevelPhoto5", "wait 1");
		Assert.Null(sel.SelectedLevel);
		Assert.False(Shows("button PlayButton"));
		Play.Do("click LevelPhoto4", "wait 1");
		// Photo 4 opens the level numbered 3, as level numbers count from 0.
		Assert.Equal(3, sel.SelectedLevel.LevelNum);
		Assert.True(Shows("button PlayButton"));
		// Back clears the selection, and the Play button goes with it.
		Play.Do("click BackButton", "wait 1");
		Assert.Null(sel.SelectedLevel);
		Assert.False(Shows("button PlayButton"));
		// A press on empty space released over Back clicks nothing.
		Host.MousePosition = Vector3.zero;
		Host.MouseButtons[0] = true;
		Host.Frame();
		Host.MousePosition = SceneKit.InputCamera().WorldToScreenPoint(SceneKit.CentreOf(SceneKit.Find("BackButton")));
		Host.MouseButtons[0] = false;
		Play.Do("wait 1");
		// Four steps right reach page 4, the last, where only the left arrow remains.
		for (int i = 0; i < 4; i++) Play.Do("click ArrowRight", "wait 0.7");
		Assert.Equal(4, sel.Page);
		Assert.False(Shows("button ArrowRight"));
		Assert.True(Shows("button ArrowLeft"));
		Play.NoExceptions();
	}

	[Fact]
	public void Play_FadesThenStartsWorldAtChosenLevel()
	{
		Boot(Android);
		PlayerPrefs.SetInt("Stars0", 2);
		// Two stars open level photo 3; Play first loads scene 1, the loader.
		Play.Do("wait 2", "click StartButton", "wait 2", "click LevelPhoto3", "wait 1", "click PlayButton", "wait 0.3");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Shows("text LoaderTitle: Loading world..."));
		// After the fade the loader has loaded scene 2 and set the current level to 2, the chosen
		// photo's number counted from 0.
		Play.Do("wait 2");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, LevelSwitcher.CurrentLevel);
		Assert.True(Shows("text TimeText: 02:40"));
		Play.NoExceptions();
	}

	[Fact]
	public void Garage_BuyChargesPriceAndSelects()
	{
		Boot(Win, 100000);
		PlayerPrefs.SetInt("Achievement_BussesBought", 3); // no medal reward in the money
		Play.Do("wait 2", "click GarageButton", "wait 2");
		Garage garage = Play.Find<Garage>();
		Assert.True(Shows("button SelectedButton"));
		// One step left from bus 0 wraps round to bus 5, whose 450.000 price is out of reach, so
		// no money goes and the bus stays unbought.
		Play.Do("click ArrowLeft", "wait 0.5", "click BuyButton", "wait 0.5");
		Assert.Equal(5, garage.CurrentCar);
		Assert.True(Shows("text PriceText: 450.000"));
		Assert.Equal(100000, Cash());
		Assert.False(PlayerData.IsBusBought(5));
		// Two steps right wrap from 5 to 0 and on to 1, which costs 75000 of the 100000 and is
		// selected once bought.
		Play.Do("click ArrowRight", "click ArrowRight", "wait 0.5", "click BuyButton", "wait 1");
		Assert.Equal(25000, Cash());
		Assert.True(PlayerData.IsBusBought(1));
		Assert.Equal(1, PlayerData.GetSelectedBus());
		Assert.True(Shows("button SelectedButton"));
		// Bus 1's engine bar has an x scale of 0.25.
		Assert.Equal(0.25f, Play.Find<CarStatsScreen>().Engine.localScale.x, 2);
		Play.Do("click ArrowLeft", "wait 0.5");
		// Back on bus 0, which is owned but no longer selected, the Select button is offered, and
		// pressing it selects bus 0 again.
		Assert.True(Shows("button SelectButton"));
		Play.Do("click SelectButton", "wait 0.5");
		Assert.Equal(0, PlayerData.GetSelectedBus());
		Play.NoExceptions();
	}

	[Fact]
	public void Paint_TintsAndBuyChargesAndSavesColours()
	{
		Boot(Android, 1500);
		// The picker point 0, 96 gives a cyan tint, applied to the car material before anything is
		// paid.
		Play.Do("wait 2", "click GarageButton", "wait 2", "click PaintButton", "wait 1", "click ColorPicker 0 96", "wait 0.5");
		Color tint = Play.Find<Garage>().CarMaterial.GetColor("_CarColor");
		Assert.True(tint.r < 0.05f && tint.g > 0.95f && tint.b > 0.95f, tint.ToString()); // cyan
		Assert.True(Shows("text PriceText: 1.000"));
		Play.Do("click BuyButton", "wait 1");
		// The 1000 paint price leaves 500 of 1500, and the colour is saved as bus 0's primary
		// colour.
		Assert.Equal(500, Cash());
		Color saved = PlayerData.GetBusPrimaryColor(0);
		Assert.True(saved.r < 0.05f && saved.g > 0.95f, saved.ToString());
		Assert.True(Shows("button PaintButton"));
		Play.NoExceptions();
	}

	[Fact]
	public void Tuning_ConfirmAcceptChargesDeclineDoesNot()
	{
		Boot(Android, 3000);
		Play.Do("wait 2", "click GarageButton", "wait 2", "click TuningButton", "wait 2");
		Assert.True(Shows("text EnginePrice: 1.500$"));
		Play.Do("click EngineUpgradeButton", "wait 0.3");
		// Pressing an upgrade only opens a confirmation with its price; Decline closes it with
		// money and level unchanged.
		Assert.True(Shows("text ConfirmationPrice: Costs: 1.500$"));
		Play.Do("click DeclineButton", "wait 0.3");
		Assert.Equal(3000, Cash());
		Assert.Equal(0, PlayerData.GetEngineUpgrades(0));
		Play.Do("click EngineUpgradeButton", "wait 0.3", "click AcceptButton", "wait 0.3");
		// Accept charges 1500 of the 3000 and lights the first of the engine's level marks.
		Assert.Equal(1500, Cash());
		Assert.Equal(1, PlayerData.GetEngineUpgrades(0));
		UpgradeLine engine = Play.Find<UpgradeScreen>().Engine;
		Assert.True(engine.Upgrade1.enabled && !engine.Upgrade2.enabled);
		// The next engine step costs 5000, more than the 1500 left, so the button is shown greyed
		// at half alpha.
		Assert.True(Shows("text EnginePrice: 5.000$"));
		Assert.True(Shows("button EngineUpgradeButton (no click)")); // 5.000 > 1.500: grey
		Assert.Equal(0.5f, engine.UpgradeButton.renderer.material.GetColor("_Color").a, 2);
		Play.NoExceptions();
	}

	[Fact]
	public void Tires_BrowseBuyFitsAndSelect()
	{
		Boot(Android, 2000);
		Play.Do("wait 2", "click GarageButton", "wait 2", "click TuningButton", "wait 2", "click TiresButton", "wait 2");
		// The list starts at wheel 0, so there is no left arrow.
		Assert.False(Shows("button ArrowLeft"));
		Play.Do("click ArrowRight", "wait 1.5");
		// Wheel 1 costs 1200, and its grip difference to the fitted wheel is shown.
		Assert.True(Shows("text PriceText: 1.200"));
		CarStatsScreen stats = Play.Find<CarStatsScreen>();
		Assert.True(stats.GripDifference.renderer.enabled);
		Assert.Equal(0.8f, stats.GripDifference.renderer.material.GetColor("_Color").g, 2); // better grip: green
		Play.Do("click BuyButton", "wait 1");
		// 2000 less 1200 leaves 800; the bought wheel is fitted to bus 0 at once, and its mesh
		// becomes Wheel1.
		Assert.Equal(800, Cash());
		Assert.True(PlayerData.IsWheelsBought(1));
		Assert.Equal(1, PlayerData.GetWheels(0));
		Assert.Equal("Wheel1", Play.Find<Garage>().Cars[0].Wheels[0].sharedMesh.name);
		// Selecting wheel 0 again refits it without paying.
		Play.Do("click ArrowLeft", "wait 1.5", "click SelectButton", "wait 0.5");
		Assert.Equal(0, PlayerData.GetWheels(0));
		// Nine steps right stop at wheel 8, the last, with no wrap round like the bus list has.
		for (int i = 0; i < 9; i++) Play.Do("click ArrowRight", "wait 0.2");
		Assert.Equal(8, Play.Find<Wheels>().CurrentWheel);
		Assert.False(Shows("button ArrowRight"));
		Play.NoExceptions();
	}

	[Fact]
	public void AchievementsScreen_ShowsTiersAndNextReward()
	{
		Boot(Win);
		// Achievement_Star at 2 gives the star medal its silver icon; Medal_Fast, never earned,
		// shows no icon.
		PlayerPrefs.SetInt("Achievement_Star", 2);
		PlayerPrefs.SetInt("Achievement_Time", 3);
		Play.Do("wait 2", "click TrophyButton", "wait 2");
		MedalElement star = SceneKit.Find<MedalElement>("Medal_Star");
		Assert.True(star.Icon.renderer.enabled);
		Assert.Equal("Star_Silver.png", star.Icon.FrameName);
		Assert.False(SceneKit.Find<MedalElement>("Medal_Fast").Icon.renderer.enabled);
		// A medal's next step shows the reward of the next tier: 750 for the star medal going to
		// gold, 250 for Fast going to bronze, and no money line at all for Time, already at tier
		// 3.
		var screen = Play.Do("click Medal_Star", "wait 0.5", "screen");
		Assert.Contains("  text MedalTitle: Star collector", screen);
		Assert.Contains("  text MedalText: Next step: Get 90 stars", screen);
		Assert.Contains("  text MedalMoney: 750", screen);
		Assert.Contains("  text MedalMoney: 250", Play.Do("click Medal_Fast", "wait 0.5", "screen"));
		Assert.DoesNotContain(Play.Do("click Medal_Time", "wait 0.5", "screen"), l => l.StartsWith("  text MedalMoney"));
		Play.NoExceptions();
	}

	[Fact]
	public void Settings_SlidersAndInputOptionsSave()
	{
		Boot(Win);
		// Touching a slider thumb at an offset moves it: -144 sets the sound to 0.5 and -288 sets
		// the music to 0.
		Play.Do("wait 2", "click SettingsButton", "wait 1.5", "click SoundButton", "wait 0.5",
			"touch SoundSliderThumb 0.5 -144", "touch MusicSliderThumb 0.5 -288", "wait 0.2");
		Assert.Equal(0.5f, PlayerData.GetSoundVolume(), 2);
		Assert.Equal(0f, PlayerData.GetMusicVolume(), 2);
		// Choosing tilt steering saves input concept 1 and switches the dots; both options turn
		// on, and the +144 touch sets the tilt to 1.
		Play.Do("click InputButton", "wait 0.5", "click SteeringTilt", "click OptionsAutoAccelerate",
			"click OptionsAlwaysShowTouch", "touch TiltAngleSliderThumb 0.5 144", "wait 0.2");
		NewMainMenu menu = Play.Find<NewMainMenu>();
		Assert.Equal(1, PlayerData.GetInputConcept());
		Assert.True(menu.SteeringTiltDot.enabled && !menu.SteeringTouchDot.enabled);
		Assert.True(PlayerData.GetInputAutoAccelerate() && PlayerData.GetInputAlwaysShowTouch());
		Assert.Equal(1f, PlayerData.GetInputTilt(), 2);
		// -10 - 30 gives -40 degrees, so the expected 320 is -40 taken into the range 0 to 360.
		Assert.Equal(320f, menu.TiltAngleIcon.localRotation.eulerAngles.z, 0); // -10 - 30 x 1
		Play.NoExceptions();
	}

	[Fact]
	public void CashShop_ShowsPricesAndUnpaidPackGivesNothing()
	{
		Boot(Android);
		var screen = Play.Do("wait 2", "click GarageButton", "wait 2", "click InAppPurchases", "wait 1", "screen");
		// The prices shown are $0.99 for pack 0 and $2.99 for pack 2.
		Assert.Contains("  text Price0: $0.99", screen);
		Assert.Contains("  text Price2: $2.99", screen);
		// Clicking pack 1 only queues a market request for the middle pack; with no purchase
		// coming back, no cash is given and ads stay on.
		Play.Do("click Pack1", "wait 1");
		Assert.Equal(new List<string> { "app.busparking2.middlepack" }, SoomlaStore.PurchaseRequests);
		Assert.Equal(0, Cash());
		Assert.False(PlayerData.SkipAds());
		Play.NoExceptions();
	}

	[Fact]
	public void Exit_QuitsTheApplication()
	{
		Boot(Android);
		Play.Do("wait 2", "click ExitButton", "wait 0.1");
		// The Exit button asks the host to quit.
		Assert.True(Host.QuitRequested);
		Play.NoExceptions();
	}
}
