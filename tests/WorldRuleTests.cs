// Rules the world rests on: MainGame's stars, money and best time, GoalZone, ColliderUpdater,
// TrafficCar, BusDamage, and the Next lock, speed count, miles and jumps once, tilt and
// auto accelerate, trophy number, trophy shown again and its popup.
using System;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class WorldRuleTests
{
	static Transform Bus { get { return WorldTests.Bus; } }

	static int[] CollidersOn()
	{
		var zones = Play.Find<ColliderUpdater>().Colliders;
		return Enumerable.Range(0, zones.Count).Where(i => zones[i].l[0].enabled).ToArray();
	}

	[Fact]
	public void MainGame_StarsByLimitsMoneyByFormulaBestTimeKeptCashByPlatform()
	{
		// Health 40 %: no damage star, no health money; a best time of 3 s stays; cash to PlayerData.
		WorldTests.EnterWorld(WorldTests.Win, () => { PlayerData.SetMedal("Fast", 3); PlayerData.SetLevelTime(0, 3); });
		MainGame.Instance.Health = 40;
		WorldTests.Park();
		float left = MainGame.Instance.TimeLeft;
		Assert.Equal(2, PlayerData.GetLevelStars(0));
		Assert.False(NewPauseMenu.Instance.Star0.enabled);
		Assert.Equal(3, PlayerData.GetLevelTime(0));
		int money = (int)(750f * (left / 60.1f - 0.5f) / 0.5f + 250f + 150f);
		Assert.InRange(PlayerData.GetMoney(), money - 1, money + 2);
		Assert.Equal(0, StoreInventory.GetItemBalance("currency_cash"));
		Play.Do("wait 4");
		Assert.True(EndScreen.Instance.Star1.renderer.enabled);
		Assert.False(EndScreen.Instance.Star2.renderer.enabled);
		Play.NoExceptions();

		// A third of the time left: no time star, no time money; cash to the Soomla inventory.
		WorldTests.EnterWorld(WorldTests.Android);
		MainGame.Instance.TimeLeft = 20;
		WorldTests.Park();
		Assert.Equal(2, PlayerData.GetLevelStars(0));
		Assert.False(NewPauseMenu.Instance.Star1.enabled);
		Assert.Equal(750 + 250 + 150, StoreInventory.GetItemBalance("currency_cash"));
		Assert.Equal(0, PlayerData.GetMoney());
		Assert.Equal((int)(60.1f - MainGame.Instance.TimeLeft), PlayerData.GetLevelTime(0));
		Play.Do("wait 4");
		Assert.False(EndScreen.Instance.Star1.renderer.enabled);
		Assert.True(EndScreen.Instance.Star2.renderer.enabled);
		Play.NoExceptions();
	}

	[Fact]
	public void GoalZone_AllFourWheelsInFrontWheelsOutsideRearPart()
	{
		WorldTests.EnterWorld();
		float goal = WorldScene.LevelStart(0).z + WorldScene.GoalDistance(0);
		Func<float, float, bool> parkedAt = (z, turn) =>
		{
			Bus.position = new Vector3(WorldScene.LevelStart(0).x, 0, goal + z);
			Bus.rotation = Quaternion.AngleAxis(turn, Vector3.up);
			Play.Do("wait 0.1");
			return GoalZone.Instance.IsInside();
		};
		Assert.True(parkedAt(-1, 0));        // rear wheels in the rear part, front wheels past it
		Assert.False(parkedAt(-4.05f, 0));   // front wheels still in the rear part
		Assert.False(parkedAt(3.3f, 0));     // rear wheels past the rear part
		Assert.False(parkedAt(4.5f, 180));   // turned round: only the front wheels in the zone
		Play.NoExceptions();
	}

	[Fact]
	public void ColliderUpdater_EnablesOnlyTheZonesAroundTheCamera()
	{
		WorldTests.EnterWorld();
		Bus.position = new Vector3(25, 0, 45);   // the camera, 10 m behind, in zone (2, 2)
		Play.Do("wait 0.5");
		Assert.Equal(new[] { 5, 6, 7, 9, 10, 11, 13, 14, 15 }, CollidersOn());
		Play.NoExceptions();
	}

	[Fact]
	public void ColliderUpdater_EdgeZoneTakesNoZoneFromAnotherRow()
	{
		WorldTests.EnterWorld();   // level 0: camera in zone (0, 0)
		Assert.Equal(new[] { 0, 1, 4, 5 }, CollidersOn());
		Play.NoExceptions();
	}

	[Fact]
	public void TrafficCar_FollowsWaypointsAndBrakesForCarAhead()
	{
		WorldTests.EnterWorld();
		Traffic traffic = Play.Find<Traffic>();
		TrafficCar[] car = new TrafficCar[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(traffic.CarPrefabs[0]);
			go.SetActive(true);
			car[i] = go.GetComponent<TrafficCar>();
		}
		car[0].SetWaypoint(traffic.Waypoints[20]);   // (0, -100), alone, heading +x
		car[1].SetWaypoint(traffic.Waypoints[60]);   // (100, 0), heading +z ...
		car[2].SetWaypoint(traffic.Waypoints[61]);   // ... 5 m behind this one
		Play.Do("wait 1");
		float alone = car[0].Body.position.x, behind = car[1].Body.position.z, ahead = car[2].Body.position.z - 5;
		Assert.Equal(ahead, alone, 1);
		Assert.True(behind < alone - 0.5f, behind + " braked vs " + alone);
		Play.Do("wait 2");
		Assert.Equal(-100f, car[0].Body.position.z, 1);
		Assert.True(car[0].Body.position.x > 10f);
		Assert.NotSame(traffic.Waypoints[20], car[0].NextWaypoints[0]);
		Play.NoExceptions();
	}

	[Fact]
	public void EndScreen_NextLockedWhenNextLevelNeedsMoreStars()
	{
		// One star: level 1 (needs 1) is open, level 2 (needs 2) is not.
		WorldTests.EnterWorld(prefs: () => PlayerPrefs.SetInt("Stars0", 1), pick: "click LevelPhoto2");
		WorldTests.Fail();
		Assert.True(EndScreen.Instance.NextButtonLocked.renderer.enabled);
		Assert.True(WorldTests.Shows("text StarsNeeded: 2"));
		Play.Do("click NextButton", "wait 3");
		Assert.Equal(1, MainGame.Instance.LevelNum);
		Assert.Empty(WorldTests.EndLevelReasons());
		Play.NoExceptions();
	}

	[Fact]
	public void MainGame_EachRisePast50MphCountsOnceForSpeed()
	{
		WorldTests.EnterWorld();
		CarControl car = Bus.GetComponent<CarControl>();
		float rpm = 25f / (2f * Mathf.PI * car.WheelFL.radius) * 60f;   // 25 m/s, 56 mph
		Action fast = () => { for (int f = 0; f < 10; f++) { car.WheelFL.rpm = car.WheelFR.rpm = rpm; Host.Frame(); } };
		fast();
		Assert.Equal(1, AchievementTracker.Speed);
		Play.Do("wait 0.2");
		fast();
		Assert.Equal(2, AchievementTracker.Speed);
		Play.NoExceptions();
	}

	[Fact]
	public void MainGame_MilesEitherWayAndJumpsCountOnceAcrossRestart()
	{
		WorldTests.EnterWorld();
		Bus.position += Vector3.up * 3;   // airborne for 0.5 s: one jump
		Play.Do("wait 0.5");
		Bus.position -= Vector3.up * 3;
		Play.Do("touch ThrottleArea 1.5", "touch BrakeArea 1.2");
		float turn = WorldTests.Ahead;
		Play.Do("touch BrakeArea 3");   // stops, then backs up
		float path = 2 * turn - WorldTests.Ahead;
		WorldTests.Fail();
		Assert.InRange(AchievementTracker.MilesDriven * 1609.34f, path * 0.95f, path * 1.05f);
		Play.Do("click EndScreen/RestartButton", "wait 6");
		WorldTests.Fail();   // nothing driven, no jump
		Assert.InRange(AchievementTracker.MilesDriven * 1609.34f, path * 0.95f, path * 1.05f);
		Assert.Equal(1, AchievementTracker.Jumps);
		Play.NoExceptions();
	}

	[Fact]
	public void Trophy_TakenStandsAgainAfterRestart_EachPopupStaysTwoSeconds()
	{
		WorldTests.EnterWorld(choice: new[] { "click OptionsAutoAccelerate" });
		Trophy trophy = LevelSwitcher.Instance.Levels[0].GetComponent<LevelComponent>().trophy;
		GameObject popup = TrophyDisplay.Instance.gameObject;
		for (int run = 0; run < 2; run++)
		{
			for (int f = 0; f < 600 && !popup.activeSelf; f++) Host.Frame();
			Assert.False(trophy.gameObject.activeSelf);   // taken
			Play.Do("wait 1.5");
			Assert.True(popup.activeSelf);
			Assert.InRange(popup.transform.localPosition.y, -0.5f, -0.43f);   // slid in to -0.43
			WorldTests.Fail();
			Play.Do("click EndScreen/RestartButton", "wait 2.5");
			Assert.True(trophy.gameObject.activeSelf);
			Assert.Same(trophy.alreadyMaterial, trophy.renderer.sharedMaterial);
		}
		Play.NoExceptions();
	}

	[Fact]
	public void MainGame_TiltFullLockAtSettingAngleAutoAccelerateDrives()
	{
		// Tilt angle setting 1: full lock at 10 + 30 x 1 = 40 degrees.
		WorldTests.EnterWorld(prefs: () => PlayerData.SetInputTilt(1), choice: new[] { "click SteeringTilt", "click OptionsAutoAccelerate" });
		CarControl car = Bus.GetComponent<CarControl>();
		Assert.Equal(0f, car.steerInput, 4);   // the device at rest, upright: straight on
		Play.Do("tilt 20", "wait 0.1");
		Assert.Equal(0.5f, car.steerInput, 2);
		Play.Do("tilt -60", "wait 0.1");
		Assert.Equal(-1f, car.steerInput);
		Assert.Equal(1f, car.motorInput);
		Assert.True(WorldTests.Ahead > 1f);
		Play.NoExceptions();
	}

	[Fact]
	public void LevelSwitcher_TrophyOfLevelKeepsItsOwnNumber()
	{
		// Level 0's trophy was found before; level 1's was not, and is saved under 1.
		WorldTests.EnterWorld(prefs: () => { PlayerData.AddTrophy(0); PlayerPrefs.SetInt("Stars0", 1); }, pick: "click LevelPhoto2");
		Trophy trophy = LevelSwitcher.Instance.Levels[1].GetComponent<LevelComponent>().trophy;
		Assert.NotSame(trophy.alreadyMaterial, trophy.renderer.sharedMaterial);
		Play.Do("touch ThrottleArea 4", "wait 1.5");
		Assert.True(PlayerData.GetTrophy(1));
		Assert.Equal(2, AchievementTracker.Trophies);
		Assert.True(WorldTests.Shows("text Number: 02"));
		Play.NoExceptions();
	}

	[Fact]
	public void BusDamage_HitCostsSpeedLessResistanceAndSoftnessTrafficCarCountsACrash()
	{
		// Resistance bought twice: bus 0 takes (0.5 + 2 x 0.1) x 0.5 = 35 % off each hit; the cone's Softness takes half the rest.
		WorldTests.EnterWorld(prefs: () => { PlayerData.AddResistanceUpgrade(0); PlayerData.AddResistanceUpgrade(0); });
		WorldTests.Put(Play.Find<Traffic>().CarPrefabs[0], 42);
		WorldTests.Put(WorldTests.Cone, 54);
		Play.Do("touch ThrottleArea 4.5");
		float speed = Bus.rigidbody.velocity.magnitude;   // the top speed it hit at
		Assert.Equal(100f - speed * 0.65f, MainGame.Instance.Health, 3);
		Play.Do("touch ThrottleArea 1");
		Assert.Equal(speed, Bus.rigidbody.velocity.magnitude, 3);
		Assert.Equal(100f - speed * 0.65f - speed * 0.65f * 0.5f, MainGame.Instance.Health, 3);
		Assert.Equal(1, MainGame.Instance.CarsCrashed);
		WorldTests.Fail();
		Assert.Equal(1, AchievementTracker.CarsCrashed);
		Play.NoExceptions();
	}
}
