// Rules the menu rests on: level page locks and results, digit grouping, saved colours and
// defaults, tire count, paint price, upgrade prices, paid cash packs.
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// Each check starts from a fresh launch through MenuTests.Boot or Play.Boot and drives the menu
/// with Play.Do commands, so values saved here are read by the screens opened afterwards.
/// </summary>
public class MenuRuleTests
{
	const RuntimePlatform Win = RuntimePlatform.WindowsPlayer;

	[Fact]
	public void LevelPanel_ShowsEachLevelsOwnResultsAndLocksBelowNeededStars()
	{
		// With no cash given, Boot on the Windows player stores 0 under the Money key.
		MenuTests.Boot(Win);
		// Only level 1 gets saved results (2 stars, 125 seconds and a trophy), so level 0 is the
		// slot with none and the star total is 2.
		PlayerPrefs.SetInt("Stars1", 2);
		PlayerPrefs.SetInt("Time1", 125);
		PlayerPrefs.SetInt("Trophy1", 1);
		GameObject cam = SceneKit.Root("PanelCamera");
		cam.AddComponent<Camera>();
		GameObject page = SceneKit.Child(cam, "Page");
		// Six slots are built with the named parts LevelPanel looks up: Background, Foreground and
		// Locked images, three texts, and an Image under Trophy and under each of Star0 to Star2.
		for (int i = 0; i < 6; i++)
		{
			JALRAVEX_Sprite level = SceneKit.Sprite(page.transform, "Level" + i, "Level01.png");
			level.gameObject.AddComponent<SimpleButton>();
			foreach (string part in new[] { "Background", "Foreground", "Locked" }) SceneKit.Part(level, part);
			foreach (string text in new[] { "LockedText", "LevelNum", "Time" }) SceneKit.Text(level, text, 0, 0, 0);
			foreach (string holder in new[] { "Trophy", "Star0", "Star1", "Star2" }) SceneKit.Part(SceneKit.Child(level, holder).transform, "Image");
		}
		LevelPanel panel = page.AddComponent<LevelPanel>();
		cam.SetActive(true);
		// The short wait lets the panel start up before SetStart(0) fills the slots from level 0
		// onward.
		Play.Do("wait 0.1");
		panel.SetStart(0);
		Transform slot0 = page.transform.Find("Level0"), slot1 = page.transform.Find("Level1");
		Assert.False(slot0.Find("Star0/Image").renderer.enabled);
		// Two stars light up to Star1 and leave Star2 dark.
		Assert.True(slot1.Find("Star1/Image").renderer.enabled && !slot1.Find("Star2/Image").renderer.enabled);
		Assert.Equal("--:--", slot0.Find("Time").GetComponent<BitmapText>().Text);
		// 125 seconds are 2 minutes and 5 seconds, shown as "02:05"; a level with no time shows
		// "--:--".
		Assert.Equal("02:05", slot1.Find("Time").GetComponent<BitmapText>().Text);
		Assert.True(slot1.Find("Trophy/Image").renderer.enabled && !slot0.Find("Trophy/Image").renderer.enabled);
		Assert.False(page.transform.Find("Level2/Locked").renderer.enabled); // needs 2, has 2
		Assert.True(page.transform.Find("Level3/Locked").renderer.enabled);  // needs 3
		// The lock text shows the number of stars level 3 needs.
		Assert.Equal("3", page.transform.Find("Level3/LockedText").GetComponent<BitmapText>().Text);
		Play.NoExceptions();
	}

	[Fact]
	public void AddPoints_GroupsThreeDigitsInBothMenus()
	{
		// Both menus' AddPoints get the same cases: a dot goes between each group of three digits
		// counted from the right, and 123 gets none.
		foreach (System.Func<int, string> addPoints in new System.Func<int, string>[] { NewMainMenu.AddPoints, NewPauseMenu.AddPoints })
		{
			Assert.Equal("123", addPoints(123));
			Assert.Equal("1.234", addPoints(1234));
			Assert.Equal("1.234.567", addPoints(1234567));
		}
	}

	[Fact]
	public void PlayerData_ColourReadsBackAndUnsetKeysHaveDefaults()
	{
		Play.Boot();
		PlayerData.SetBusSecondaryColor(3, new Color(0.2f, 0.6f, 1f, 0.3f));
		// Components are saved as integers from 0 to 255, so 0.2, 0.6 and 1 give 51, 153 and 255;
		// alpha is not stored, so it reads back as 1.
		Assert.Equal("51,153,255", PlayerPrefs.GetString("3_sColor", ""));
		Color back = PlayerData.GetBusSecondaryColor(3);
		Assert.Equal(new[] { 0.2f, 0.6f, 1f, 1f }, new[] { back.r, back.g, back.b, back.a });
		Color standard = PlayerData.GetBusPrimaryColor(2);
		// Bus 2's primary colour was never set, so the default (1, 0.5, 0.5) comes back.
		Assert.Equal(new[] { 1f, 0.5f, 0.5f }, new[] { standard.r, standard.g, standard.b });
		Assert.Equal(new[] { 1f, 1f, 0.5f }, new[] { PlayerData.GetSoundVolume(), PlayerData.GetMusicVolume(), PlayerData.GetInputTilt() });
		Assert.True(PlayerData.IsBusBought(0) && PlayerData.IsWheelsBought(0));
		Assert.False(PlayerData.IsBusBought(1) || PlayerData.IsWheelsBought(1) || PlayerData.SkipAds());
		Assert.Equal(0, PlayerData.GetSelectedBus() + PlayerData.GetWheels(0) + PlayerData.GetMoney() + PlayerData.GetStars());
	}

	[Fact]
	public void Tires_OnePurchaseCountsOneTire_BackToTuningRefreshesUpgrades()
	{
		MenuTests.Boot(Win, 1500);
		Play.Do("wait 2", "click GarageButton", "wait 2", "click TuningButton", "wait 2", "click TiresButton", "wait 2",
			"click ArrowRight", "wait 1.5", "click BuyButton", "wait 0.5");
		// 1500 less the 1200 price of tire 1 leaves 300.
		Assert.Equal(300, PlayerData.GetMoney());
		Assert.Equal(1, AchievementTracker.TiresBought);
		Assert.Equal(1f, PlayerData.GetAchievementData("TiresBought"));
		Assert.Equal(0, PlayerData.GetMedal("TiresBought")); // two would earn bronze
		// Back on the tuning screen the engine upgrade (1.500$) is out of reach.
		Play.Do("click BackButton", "wait 2");
		// "(no click)" marks a button shown greyed out, as 300 cannot pay 1500.
		Assert.True(MenuTests.Shows("button EngineUpgradeButton (no click)"));
		// Pressing the grey button and accepting anyway must charge nothing and leave the engine
		// at level 0.
		Play.Do("click EngineUpgradeButton", "wait 0.3", "click AcceptButton", "wait 0.3");
		Assert.Equal(300, PlayerData.GetMoney());
		Assert.Equal(0, PlayerData.GetEngineUpgrades(0));
		Play.NoExceptions();
	}

	[Fact]
	public void Paint_OnWindowsPlayerChargesPaintPriceOnly()
	{
		MenuTests.Boot(Win, 100000);
		PlayerPrefs.SetInt("Bus1", 1);
		PlayerData.SetSelectedBus(1);
		Play.Do("wait 2", "click GarageButton", "wait 2", "click PaintButton", "wait 1", "click ColorPicker 0 96", "wait 0.5");
		// Money is read after the clicks because rewards granted at start may have added to it.
		int before = PlayerData.GetMoney(); // after the start's medal rewards
		Play.Do("click BuyButton", "wait 0.5");
		// Exactly 1000 is charged, the paint price, and nothing more.
		Assert.Equal(before - 1000, PlayerData.GetMoney());
		Assert.True(PlayerData.GetBusPrimaryColor(1).g > 0.95f);
		Play.NoExceptions();
	}

	[Fact]
	public void Upgrades_PricesByLevelAndFourHidesButtonAndAllFourCountMaxed()
	{
		MenuTests.Boot(Win, 100000);
		// With the engine at 0, suspension at 1, brakes at 2 and resistance at 3, the four prices
		// show each level's step: 1.500, 5.000, 10.000 and 25.000.
		PlayerPrefs.SetInt("0_sUpgrades", 1);
		PlayerPrefs.SetInt("0_bUpgrades", 2);
		PlayerPrefs.SetInt("0_rUpgrades", 3);
		var screen = Play.Do("wait 2", "click GarageButton", "wait 2", "click TuningButton", "wait 2", "screen");
		Assert.Contains("  text EnginePrice: 1.500$", screen);
		Assert.Contains("  text SuspensionPrice: 5.000$", screen);
		Assert.Contains("  text BrakesPrice: 10.000$", screen);
		Assert.Contains("  text ResistancePrice: 25.000$", screen);
		// The other three are set to level 4 so that the resistance purchase brings all four to
		// the top.
		PlayerPrefs.SetInt("0_eUpgrades", 4);
		PlayerPrefs.SetInt("0_sUpgrades", 4);
		PlayerPrefs.SetInt("0_bUpgrades", 4);
		int before = PlayerData.GetMoney();
		Play.Do("click ResistanceUpgradeButton", "wait 0.3", "click AcceptButton", "wait 0.3");
		Assert.Equal(before - 25000 + 250, PlayerData.GetMoney()); // + bronze of the maxed-bus medal
		Assert.Equal(4, PlayerData.GetResistanceUpgrades(0));
		UpgradeLine line = Play.Find<UpgradeScreen>().Resistance;
		// At level 4 the button is hidden and its collider turned off, so it can't be pressed.
		Assert.False(line.UpgradeButton.renderer.enabled || line.UpgradeButton.collider.enabled);
		Assert.Equal("", line.UpgradePrice.Text);
		Assert.Equal(1, AchievementTracker.UpgradeMaxed);
		// The maxed-bus medal is UpgradesBought2, now at tier 1.
		Assert.Equal(1, PlayerData.GetMedal("UpgradesBought2"));
		Play.NoExceptions();
	}

	[Fact]
	public void CashShop_SimulatedPaidPackGivesCashAndSkipsAds()
	{
		// On Android cash lives in the Soomla store inventory, which starts empty here.
		MenuTests.Boot(RuntimePlatform.Android);
		Play.Do("wait 2", "click GarageButton", "wait 2", "click InAppPurchases", "wait 1", "click Pack0", "wait 0.5");
		// Clicking a pack only asks the market; no cash arrives until a purchase comes back.
		Assert.Equal(0, MenuTests.Cash());
		// The simulated purchase of the small pack pays 500000 and turns ads off.
		SoomlaStore.SimulateMarketPurchase("app.busparking2.smallpack");
		Play.Do("wait 1");
		Assert.Equal(500000, MenuTests.Cash());
		Assert.True(PlayerData.SkipAds());
		Assert.Equal(2, Play.Find<NewMainMenu>().CurrentScreen); // the shop closed
		// 500000 is shown grouped as 500.000.
		Assert.True(MenuTests.Shows("text MoneyText: 500.000"));
		Play.NoExceptions();
	}

	[Fact]
	public void MoneyText_FollowsWindowsPlayerPurchase()
	{
		MenuTests.Boot(Win, 100000);
		// Three buses already counted keep a medal reward out of the money, so only the price is
		// charged.
		PlayerPrefs.SetInt("Achievement_BussesBought", 3);
		Play.Do("wait 2", "click GarageButton", "wait 2", "click ArrowRight", "wait 0.5", "click BuyButton", "wait 1");
		// One step right from bus 0 reaches bus 1, whose 75000 price leaves 25000 of the 100000.
		Assert.Equal(25000, PlayerData.GetMoney());
		Assert.True(MenuTests.Shows("text MoneyText: 25.000"));
	}
}
