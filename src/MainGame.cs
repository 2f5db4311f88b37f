/*
 * Runs one level of the game: countdown, health, speed display, jump and speed achievements, and
 * the star and money result. StartLevel loads the level's limits and Reset clears per-run counters
 * and repaints the car materials. Update does nothing until both a level and a player are set, and
 * plays only while the pause menu is hidden. A run ends when time runs out, health reaches 0, or
 * the bus stays slow inside the goal zone; EndGame records statistics and sets ending, which stops
 * play.
 */
using UnityEngine;
using System;

public class MainGame : MonoBehaviour {
	public int LevelNum;
	public float Health = 100;
	public int Highscore;
	public int Speed;
	public int SpeedConversionNum;

	public BitmapText SpeedText;
	public BitmapText TimeText;
	public BitmapText HealthText;
	public BitmapText SpeedUnitText;

	public Transform SpeedNeedle;

	protected string[] SpeedLabels = new string[] {"km/h", "mph"};
	public static float DamageReduction = 0;
	public static float[] SpeedConversion = new float[] {3.6f, 2.2374146f};

	public delegate void Complete();
	public static MainGame Instance;

	protected CarControl Player;
	protected float Miles = 0;
	protected GoalZone goalZone;
	protected NewPauseMenu menu;
	public float TimeLeft = 60;
	protected float startTime;

	protected float FinishTimer;
	protected float JumpTimer;
	protected int Jumps;

	public Complete OnComplete;
	protected bool ending;

	protected Medal medal;

	public static int CollectedMoney = 0;

	public int CarsCrashed;

	protected float HighspeedTimer0;
	protected float HighspeedTimer1;
	protected float HighspeedTimer2;

	protected int money;
	protected float DamageTimer;

	protected Level level;
    public Color[] RandomColors = new Color[0];

	public Material[] CarMaterials;

	public bool TrophyFound;

	protected bool reduced;
	protected int penalty;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 30;

		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;

		//rotates to landscape left
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		LanguageTable.GetText("ReverseParking");
		// Index 0 uses km/h with factor 3.6 and index 1 uses mph; both factors turn per-second
		// wheel speed into the shown unit.
		SpeedConversionNum = LanguageTable.CurrentLanguage == "german" ? 0 : 1;
		Instance = this;
		HealthText.renderer.material.SetColor("_Color", new Color(1, 1, 1, 1));
	}

	public void StartLevel() {
		CollectedMoney = 0;
		level = LevelData.Levels[LevelNum];
		// The extra 0.1 keeps the first display whole: a 60 second limit starts at 60.1, shown as
		// 01:00, instead of dropping to 00:59 on the first frame.
		TimeLeft = level.Time + 0.1f;
		startTime = TimeLeft;
	}

	protected bool Jumped = true;
	protected float LastHealth = 100f;

	public void SetPlayer(CarControl player) {
		Player = player;
	}

	public void ReduceCarQuality() {
		for (int i=0; i<CarMaterials.Length; i++) {
			CarMaterials[i].SetTexture("_Cubemap", null);
		}
		reduced = true;
	}

	public Tracking.LevelData GetLevelData() {
		Tracking.LevelData data = new Tracking.LevelData();
		data.LevelNum = LevelNum;
		data.AvailableTime = (int) startTime;
		data.TimeLimit = (int) (startTime * level.TimePercentage);
		data.TimeNeeded = ((int) startTime) - ((int) TimeLeft);
		data.DamageLimit = (int) (level.DamagePercentage * 100);
		data.DamageTaken = (int) (100f - Health);
		data.Trophy = TrophyFound;
		// Stars are 0 when time or health has run out; otherwise 1, plus one for health at or
		// above the damage threshold and one for a time fraction strictly above the time
		// threshold. Health 80 with threshold 0.7, and 30 of 60 seconds left with threshold 0.5,
		// gives 2 stars.
		data.Stars = (TimeLeft > 0 && Health > 0) ?
				((Health / 100f) >= level.DamagePercentage ? 1 : 0) + ((TimeLeft / startTime) > level.TimePercentage ? 1 : 0) + 1 : 0;
		data.Dollars = money;
		data.Bus = CarSwitcher.Instance.BusNum;
		return data;
	}

	/// <summary>
	/// Callers in this class pass null; a non-null callback is run by Update once the medal queue
	/// is empty and the medal is ready, then cleared.
	/// </summary>
	public void EndGame(Complete callback) {
		OnComplete = callback;
		AchievementTracker.AddMiles(Miles);
		AchievementTracker.AddJumps(Jumps);
		Debug.Log(CarsCrashed);
		AchievementTracker.AddCarsCrashed(CarsCrashed);
		AchievementTracker.AddDamage(100 - (int) Health);
		AchievementTracker.Save();
		medal = Medal.Instance;
		medal.CanShow = true;
		ending = true;
	}

	public void Reset() {
		LevelLoader.Instance.PrepareAd();
		CarsCrashed = 0;
		Miles = 0;
		Jumps = 0;
		NewPauseMenu.Instance.Reset();
		TrophyFound = false;
        System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();
        // Draws CarMaterials.Length - 1 distinct color indices, so RandomColors needs at least
        // that many entries for the retry loop to finish; material 0 keeps its color. Scaling by
        // Length - 0.01 keeps a value of 1.0 inside: with 5 colors the largest index is
        // floor(4.99) = 4.
        for (int i = 0; i < CarMaterials.Length - 1; i++)
        {
            int index = Mathf.FloorToInt(UnityEngine.Random.value * (RandomColors.Length - 0.01f));
            while (indices.Contains(index))
            {
                index = Mathf.FloorToInt(UnityEngine.Random.value * (RandomColors.Length - 0.01f));
            }
            indices.Add(index);
        }
		for (int i=1; i<CarMaterials.Length; i++) {
			CarMaterials[i].SetColor("_CarColor", RandomColors[indices[i-1]]);
		}
		ending = false;
		medal = Medal.Instance;
		if (medal == null) {
			medal = FindObjectOfType<Medal>();
		}
		medal.CanShow = false;
		EndScreen.Instance.Reset();
		Health = 100;
	}

	// Update is called once per frame
	void Update () {
		if (level == null) return;
		if (Player == null) return;
		if (menu == null) menu = NewPauseMenu.Instance;
		if (goalZone == null) goalZone = GoalZone.Instance;

		if (ending) {
			if (Medal.waiting.Count == 0 && medal.Ready) {
				if (OnComplete != null) {
					OnComplete();
					OnComplete = null;
				}
			}
		}
		if (!ending) {
			if (NewPauseMenu.Instance.ShowMe == false) {

				if (!reduced) {
					// Frames longer than 0.05 seconds raise a penalty and faster ones lower it,
					// down to 0; once more than 20 net slow frames pile up, the car cubemaps are
					// dropped for good.
					if (Time.unscaledDeltaTime > 0.05f) {
						penalty++;
						if (penalty > 20) {
							ReduceCarQuality();
						}
					} else {
						penalty--;
						if (penalty < 0) penalty = 0;
					}
				}
				float HealthPerc = Health / 100f;
				float TimePerc = (TimeLeft / startTime);
				// The pause menu's stars go dark as soon as a threshold is missed; nothing here
				// turns them back on.
				if (HealthPerc < level.DamagePercentage) {
					NewPauseMenu.Instance.Star0.enabled = false;
				}
				if (TimePerc < level.TimePercentage) {
					NewPauseMenu.Instance.Star1.enabled = false;
				}
				// The touch areas (or auto accelerate) and the steering control or the device's tilt
				// drive the bus; the device turned like a wheel reaches full lock at the settings' angle.
				Player.motorInput = PlayerData.GetInputAutoAccelerate() ? 1f : ThrottleArea.Value;
				Player.brakeInput = BrakeArea.Value;
				// With the tilt setting at 0.5 the divisor is 25, so a 12.5 degree tilt steers at
				// half lock and 25 degrees or more at full lock.
				Player.steerInput = PlayerData.GetInputConcept() == 0 ? NewPauseMenu.Instance.Controller.Steering :
					Mathf.Clamp(Mathf.Atan2(-Input.acceleration.y, -Input.acceleration.x) * Mathf.Rad2Deg / (10f + 30f * PlayerData.GetInputTilt()), -1f, 1f);
				WheelCollider frontRight = Player.WheelFR.GetComponent<WheelCollider>();
				WheelCollider frontLeft = Player.WheelFL.GetComponent<WheelCollider>();
				WheelCollider backRight = Player.WheelRR.GetComponent<WheelCollider>();
				WheelCollider backLeft = Player.WheelRL.GetComponent<WheelCollider>();

				// Air time counts only while all four wheels are off the ground; a jump is counted
				// once after 0.25 seconds, and Jumped is cleared only on landing, so one flight
				// never counts twice.
				if (!(frontRight.isGrounded || frontLeft.isGrounded || backRight.isGrounded || backLeft.isGrounded)) {
					JumpTimer += Time.deltaTime;
					if (JumpTimer >= 0.25f && !Jumped) {
						Jumps++;
						Jumped = true;
					}
				}
				if (Jumped || JumpTimer > 0){
					if (frontRight.isGrounded || frontLeft.isGrounded || backRight.isGrounded || backLeft.isGrounded) {
						JumpTimer = 0;
						Jumped = false;
					}
				}
				// Calculate speed from wheel
				float v = ((frontLeft.rpm + frontRight.rpm)/2f/60f)*((frontLeft.radius + frontRight.radius)/2f*2*Mathf.PI);
				// Miles from mph: speed in mph divided by 3600 s per hour, times frame time, whichever way the bus moves.
				Miles += Mathf.Abs(v) * SpeedConversion[1] / 3600f * Time.deltaTime;
				// Forward speeds above 40, 50 and 60 mph held for more than 10 seconds set
				// highspeed levels 1, 2 and 3; each timer restarts when the speed drops back.
				if (v * SpeedConversion[1] > 40) {
					HighspeedTimer0 += Time.deltaTime;
					if (HighspeedTimer0 > 10)AchievementTracker.SetHighspeed(1);
				} else {
					HighspeedTimer0 = 0;
				}
				if (v * SpeedConversion[1] > 50) {
					// Each rise past 50 mph counts once for the speed medal.
					if (HighspeedTimer1 == 0) AchievementTracker.AddSpeed();
					HighspeedTimer1 += Time.deltaTime;
					if (HighspeedTimer1 > 10)AchievementTracker.SetHighspeed(2);
				} else {
					HighspeedTimer1 = 0;
				}
				if (v * SpeedConversion[1] > 60) {
					HighspeedTimer2 += Time.deltaTime;
					if (HighspeedTimer2 > 10)AchievementTracker.SetHighspeed(3);
				} else {
					HighspeedTimer2 = 0;
				}
				Speed = (int) (v * SpeedConversion[SpeedConversionNum]);
				if (Speed < 0) Speed = -Speed;
				// The needle turns from 200 degrees at rest to -20 at 25 units per second; a speed
				// of 12.5 gives 90.
				SpeedNeedle.transform.localRotation = Quaternion.AngleAxis(200 + (Mathf.Clamp(v, 0, 25) / 25f) * -220, new Vector3(0, 0, 1));

				if (LastHealth != Mathf.CeilToInt(Health)) {
					DamageTimer = 1;
				}

				// Flash stays 1 for the first half second, holding the health text red, then fades
				// to white; with 0.25 seconds left the color is (1, 0.5, 0.5).
				if (DamageTimer > 0) {
					DamageTimer -= Time.unscaledDeltaTime;
					float flash = Mathf.Clamp(DamageTimer * 2f, 0f, 1f);
					HealthText.renderer.material.SetColor("_Color", new Color(1, 1f-flash, 1f-flash, 1));
				}

				LastHealth = Mathf.CeilToInt(Health);

				// The countdown uses scaled time, so it stops when time scale is 0.
				TimeLeft -= Time.deltaTime;
				if (TimeLeft < 0) {
					EndGame(null);
					TimeLeft = 0;
					EndScreen.Instance.Show(false, (int)(startTime-TimeLeft), Mathf.CeilToInt(Health), TrophyFound, 0, false, false);
				}
				if (Health <= 0) {
					Health = 0;
					EndGame(null);
					EndScreen.Instance.Show(false, (int)(startTime-TimeLeft), Mathf.CeilToInt(Health), TrophyFound, 0, false, false);
				}

				SpeedUnitText.Text = SpeedLabels[SpeedConversionNum];
				SpeedText.Text = Speed + "";
				TimeText.Text = ParseTime((int) TimeLeft);
				HealthText.Text = Mathf.CeilToInt(Health) + "";

				// The bus must stay in the goal under speed 4, in the shown unit, for more than
				// 0.25 seconds in a row; EndGame sets ending, so this payout runs once.
				if (goalZone.IsInside() && Speed < 4) {
					FinishTimer += Time.deltaTime;
					if (FinishTimer > 0.25f) {
						int stars = 1;
						bool tFinished = false;
						bool dFinished = false;
						if (HealthPerc >= level.DamagePercentage) {
							dFinished = true;
							stars++;
						}
						if (TimePerc >= level.TimePercentage) {
							tFinished = true;
							stars++;
						}
						float healthPercentage = HealthPerc - level.DamagePercentage;
						float timePercentage = TimePerc - level.TimePercentage;
						if (healthPercentage < 0) healthPercentage = 0;
						if (timePercentage < 0) timePercentage = 0;
						// Each margin above its threshold is scaled to the range left above it:
						// health 0.9 over 0.5 gives 0.8, time 0.75 over 0.5 gives 0.5, and with
						// multiplier 2 the money is 400 + 250 + 250 base + collected money.
						healthPercentage /= (1f-level.DamagePercentage);
						timePercentage /= (1f-level.TimePercentage);
						if (stars > PlayerData.GetLevelStars(LevelNum)) {
							PlayerData.SetLevelStars(LevelNum, stars);
						}
						float moneyLeft = healthPercentage * level.MoneyMultiplicator * 250f + timePercentage * level.MoneyMultiplicator * 250f + 250f + CollectedMoney;
						money = (int) moneyLeft;
						EndGame(null);
						int levelTime = (int)(startTime - TimeLeft);
						// A stored time of 0 means none yet, so the first finish is always saved;
						// after that only faster times replace it.
						if (PlayerData.GetLevelTime(LevelNum) == 0 || levelTime < PlayerData.GetLevelTime(LevelNum))
						{
							PlayerData.SetLevelTime(LevelNum, levelTime);
						}
						// On non-Windows platforms the reward goes into the store library's cash
						// currency, elsewhere into PlayerData.
						if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
							Soomla.Store.StoreInventory.GiveItem(IAP.CASH_CURRENCY_ITEM_ID, (int)moneyLeft);
						else
							PlayerData.AddMoney((int)moneyLeft);
						AchievementTracker.AddMoney((int) moneyLeft);
						PlayerData.Save();
						AchievementTracker.FinishLevel(Mathf.CeilToInt(Health) == 100, 1f - TimePerc);
						AchievementTracker.Save();
						EndScreen.Instance.Show(true, (int)(startTime-TimeLeft), Mathf.CeilToInt(Health), TrophyFound, (int) moneyLeft, tFinished, dFinished);
					}
				} else {
					FinishTimer = 0;
				}
			}
		}
	}

	/// <summary>
	/// Pads both parts to two digits, so 125 gives 02:05; minutes above 99 are not cut.
	/// </summary>
	protected string ParseTime(int time) {
		int minutes = Mathf.FloorToInt(time / 60);
		int seconds = time - minutes * 60;
		string strMinutes = minutes + "";
		string strSeconds = seconds + "";
		if (strMinutes.Length == 1) strMinutes = "0" + strMinutes;
		if (strSeconds.Length == 1) strSeconds = "0" + strSeconds;
		return strMinutes + ":" + strSeconds;
	}
}
