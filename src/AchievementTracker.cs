/*
 * Keeps career-wide counters in static fields. The Add, Spend and FinishLevel calls raise them,
 * and most of these then run CheckAchievements, which maps the counters to medal tiers through
 * Medal.AddMedal. Start loads the stored counters from PlayerData. Refresh then rebuilds the bus,
 * upgrade, medal, star and trophy counts from PlayerData, and only after that are tiers checked.
 * Update adds up play time and writes everything back through Save about every five seconds.
 * AddTires, AddUpgrade, AddUpgradeMax and FinishLevel save at once, while the other Add calls wait
 * for that timer.
 */
using UnityEngine;

public class AchievementTracker : MonoBehaviour
{    
    /// <summary>
    /// Seconds since the last periodic Save. It is an instance field, unlike the counters, and
    /// Update resets it to 0 once it passes 5.
    /// </summary>
    protected float SaveTimer;
    
    #region Carreer
    public static int BussesBought = 0;
    public static int Achievements = 0;
    public static float Damage = 0;
    public static int DamageFree = 0;
    public static int Fast = 0;
    public static int Jumps = 0;
    public static float MilesDriven = 0;
    public static int MoneyEarned = 0;
    public static int MoneyFound = 0;
    public static int MoneySpent = 0;
    public static int Speed = 0;
    public static int Star = 0;
    /// <summary>
    /// Total play time in seconds. Its name hides UnityEngine.Time inside this class, so Update has
    /// to spell the engine class out in full.
    /// </summary>
    public static float Time = 0;
    public static int TimesParked = 0;
    public static int Trophies = 0;
    public static int CarsCrashed = 0;
    public static int TiresBought = 0;
    public static int UpgradesBought = 0;
    public static int UpgradeMaxed = 0;

    /// <summary>
    /// Medal keys whose stored levels Refresh adds up into Achievements. A medal key must appear
    /// here for its level to count toward that total.
    /// </summary>
    protected static string[] AllAchievements = {"Achievements", "BussesBought", "UpgradesBought", "UpgradesBought2", "TiresBought", "CarCrash",
												 "Damage", "DamageFree", "Fast", "Highspeed", "MilesDriven", "MoneySpent", "MoneyFound",
												 "Speed", "Star", "Time", "TimesParked", "Trophies"};
    #endregion
    
    #region Functions
    public static void AddMoneyFound(int money)
    {
        MoneyFound += money;
        CheckAchievements();
    }
    
    public static void AddTires()
    {
        TiresBought++;
        CheckAchievements();
        // Persisted at once. Counters changed by AddMiles, AddJumps and the like wait for the
        // periodic save in Update.
        Save();
    }
    
    public static void AddUpgrade()
    {
        UpgradesBought++;
        CheckAchievements();
        Save();
    }
    
    public static void AddUpgradeMax()
    {
        UpgradeMaxed++;
        CheckAchievements();
        Save();
    }
    
    public static void AddMiles(float miles)
    {
        MilesDriven += miles;
        CheckAchievements();
    }
    
    public static void AddJumps(int jumps)
    {
        Jumps += jumps;
        CheckAchievements();
    }
    
    public static void AddBus()
    {
        BussesBought++;
        CheckAchievements();
    }
    
    /// <summary>
    /// Refresh recomputes Achievements from stored medal levels, so increments made here last only
    /// until the next Refresh.
    /// </summary>
    public static void AddAchievement()
    {
        Achievements++;
        CheckAchievements();
    }
    
    public static void AddSpeed()
    {
        Speed++;
        CheckAchievements();
    }
    
    public static void AddMoney(int money)
    {
        MoneyEarned += money;
        CheckAchievements();
    }
    
    public static void AddDamage(int dmg)
    {
        Damage += dmg;
        CheckAchievements();
    }
    
    /// <summary>
    /// Unlike the counters, the highspeed tier comes from the caller and goes straight to
    /// Medal.AddMedal, and only when a Medal instance exists. Nothing is stored here.
    /// </summary>
    public static void SetHighspeed(int level)
    {
        if(Medal.Instance != null)
        {
            Medal.AddMedal("Highspeed", level);
        }
    }
    
    public static void AddTrophy()
    {
        Trophies ++;
        CheckAchievements();
    }    
    
    public static void AddCarsCrashed(int count)
    {
        CarsCrashed += count;
        CheckAchievements();
    }

    public static void SpendMoney(int money)
    {
        MoneySpent += money;
        CheckAchievements();
    }
    
    /// <summary>
    /// Counts a parked level, counts a damage-free finish when noDamage is set, and may raise the
    /// Fast tier from the time factor. It then reloads Star, checks medals and saves.
    /// </summary>
    public static void FinishLevel(bool noDamage, float timeFactor)
    {
        TimesParked ++;
        
        if(noDamage)
        {
            DamageFree ++;
        }
        
        // The three checks run in sequence, and each needs the tier the previous one set, so one
        // fast finish can climb several tiers. For example, timeFactor 0.4 with Fast 0 goes
        // 0→1→2→3, while 0.47 stops at 1. Fast never goes down.
        if(timeFactor <= 0.5f && Fast == 0)
        {
            Fast = 1;
        }
        
        if(timeFactor <= 0.45f && Fast == 1)
        {
            Fast = 2;
        }
        
        if(timeFactor <= 0.4f && Fast == 2)
        {
            Fast = 3;
        }
        
        // Star is replaced by PlayerData's total, not incremented, so it tracks the stored stars.
        Star = PlayerData.GetStars();
        
        CheckAchievements();
        
        Save();
    }
    
    /// <summary>
    /// Rebuilds the derived counters from PlayerData rather than from stored totals, scanning bus
    /// slots 0 to 9, the medal keys in AllAchievements and trophy slots 0 to 49. Each counter is
    /// cleared before its loop, so calling this twice does not double it.
    /// </summary>
    public static void Refresh()
    {
		BussesBought = 0;
		UpgradesBought = 0;
		UpgradeMaxed = 0;
		for (int i = 0; i < 10; i++)
		{	
			if(PlayerData.IsBusBought(i) == true)
			{
				BussesBought ++;
				
				int engine = PlayerData.GetEngineUpgrades(i);
		        int suspension = PlayerData.GetSuspensionUpgrades(i);
		        int resistance = PlayerData.GetResistanceUpgrades(i);
		        int brakes = PlayerData.GetBrakeUpgrades(i);
				
				// A bus counts as maxed only when all four categories are at 4. For example,
				// upgrades 4, 4, 3, 4 add 15 to UpgradesBought but nothing to UpgradeMaxed.
				if(engine == 4 && suspension == 4 
					&& resistance == 4 && brakes == 4)
				{
					UpgradeMaxed ++;
				}
				
				UpgradesBought += engine;
				UpgradesBought += suspension;
				UpgradesBought += resistance;
				UpgradesBought += brakes;
			}
		}
		
		Achievements = 0;
		
		for(int i = 0; i < AllAchievements.Length; i ++)
		{
			Achievements += PlayerData.GetMedal(AllAchievements[i]);
		}
		
		Star = PlayerData.GetStars();
		
		Trophies = 0;
		
		for(int i = 0; i < 50; i++)
		{
			if(PlayerData.GetTrophy(i))
			{
				Trophies ++;
			}
		}
    }
    
    /// <summary>
    /// Each block tests thresholds from the highest down, so only the top tier reached is passed to
    /// Medal.AddMedal, and it is passed again on every call. For example, 25 upgrades send tier 2.
    /// A counter below its lowest threshold sends nothing.
    /// </summary>
    public static void CheckAchievements()
    {
        // 96 equals six times 16, where 16 is one bus with all four categories at level 4.
        if(UpgradesBought >= 96)
        {
			Medal.AddMedal("UpgradesBought", 3);
		}
		else if(UpgradesBought >= 20)
        {
            Medal.AddMedal("UpgradesBought", 2);
        }
		else if(UpgradesBought >= 4)
        {
            Medal.AddMedal("UpgradesBought", 1);
        }
        
        if(UpgradeMaxed >= 4)
        {
			Medal.AddMedal("UpgradesBought2", 3);
		}
		else if(UpgradeMaxed >= 2)
        {
            Medal.AddMedal("UpgradesBought2", 2);
        }
		else if(UpgradeMaxed >= 1)
        {
            Medal.AddMedal("UpgradesBought2", 1);
        }
        
        if(TiresBought >= 8)
        {
			Medal.AddMedal("TiresBought", 3);
		}
		else if(TiresBought >= 5)
        {
            Medal.AddMedal("TiresBought", 2);
        }
		else if(TiresBought >= 2)
        {
            Medal.AddMedal("TiresBought", 1);
        }
        
        if(CarsCrashed >= 100)
        {
			Medal.AddMedal("CarCrash", 3);
		}
		else if(CarsCrashed >= 50)
        {
            Medal.AddMedal("CarCrash", 2);
        }
		else if(CarsCrashed >= 20)
        {
            Medal.AddMedal("CarCrash", 1);
        }
        
        // 17 * 3 + 2 is every other medal in AllAchievements at its top tier plus this one at
        // silver, as it stands before its own gold.
        if(Achievements >= 17 * 3 + 2)
        {
			Medal.AddMedal("Achievements", 3);
		}
		else if(Achievements >= 20)
        {
            Medal.AddMedal("Achievements", 2);
        }
		else if(Achievements >= 10)
        {
            Medal.AddMedal("Achievements", 1);
        }
        
        if(BussesBought >= 6)
        {
			Medal.AddMedal("BussesBought", 3);
		}
		else if(BussesBought >= 4)
        {
            Medal.AddMedal("BussesBought", 2);
        }
		else if(BussesBought >= 2)
        {
            Medal.AddMedal("BussesBought", 1);
        }
        
        if(Damage >= 10000)
        {
			Medal.AddMedal("Damage", 3);
		}
		else if(Damage >= 5000)
        {
            Medal.AddMedal("Damage", 2);
        }
		else if(Damage >= 1000)
        {
            Medal.AddMedal("Damage", 1);
        }
        
        if(DamageFree >= 50)
        {
			Medal.AddMedal("DamageFree", 3);
		}
		else if(DamageFree >= 20)
        {
            Medal.AddMedal("DamageFree", 2);
        }
		else if(DamageFree >= 10)
        {
            Medal.AddMedal("DamageFree", 1);
        }
        
        // Fast already holds a tier from 1 to 3 set by FinishLevel, so it is passed through as is.
        if(Fast > 0)
        {
            Medal.AddMedal("Fast", Fast);
        }
        
        if(Jumps >= 50)
        {
			Medal.AddMedal("Jumps", 3);
		}
		else if(Jumps >= 25)
        {
            Medal.AddMedal("Jumps", 2);
        }
		else if(Jumps >= 10)
        {
            Medal.AddMedal("Jumps", 1);
        }
        
        if(MilesDriven >= 50)
        {
			Medal.AddMedal("MilesDriven", 3);
		}
		else if(MilesDriven >= 25)
        {
            Medal.AddMedal("MilesDriven", 2);
        }
		else if(MilesDriven >= 10)
        {
            Medal.AddMedal("MilesDriven", 1);
        }
        
        if(MoneyFound >= 5000)
        {
			Medal.AddMedal("MoneyFound", 3);
		}
		else if(MoneyFound >= 2000)
        {
            Medal.AddMedal("MoneyFound", 2);
        }
		else if(MoneyFound >= 1000)
        {
            Medal.AddMedal("MoneyFound", 1);
        }
        
        if(MoneySpent >= 1000000)
        {
			Medal.AddMedal("MoneySpent", 3);
		}
		else if(MoneySpent >= 500000)
        {
            Medal.AddMedal("MoneySpent", 2);
        }
		else if(MoneySpent >= 250000)
        {
            Medal.AddMedal("MoneySpent", 1);
        }
        
        if(Speed >= 50)
        {
			Medal.AddMedal("Speed", 3);
		}
		else if(Speed >= 25)
        {
            Medal.AddMedal("Speed", 2);
        }
		else if(Speed >= 10)
        {
            Medal.AddMedal("Speed", 1);
        }
        
        if(Star >= 90)
        {
			Medal.AddMedal("Star", 3);
		}
		else if(Star >= 60)
        {
            Medal.AddMedal("Star", 2);
        }
		else if(Star >= 30)
        {
            Medal.AddMedal("Star", 1);
        }
        
        // Thresholds in seconds are 14400 (four hours), 7200 (two hours) and 1800 (thirty
        // minutes).
        if(Time >= (60f * 60f * 4f))
        {
			Medal.AddMedal("Time", 3);
		}
		else if(Time >= (60f * 60f * 2f))
        {
            Medal.AddMedal("Time", 2);
        }
		else if(Time >= (60f * 30f))
        {
            Medal.AddMedal("Time", 1);
        }
        
        if(TimesParked >= 50)
        {
			Medal.AddMedal("TimesParked", 3);
		}
		else if(TimesParked >= 25)
        {
            Medal.AddMedal("TimesParked", 2);
        }
		else if(TimesParked >= 10)
        {
            Medal.AddMedal("TimesParked", 1);
        }
        
        if(Trophies >= 30)
        {
			Medal.AddMedal("Trophies", 3);
		}
		else if(Trophies >= 20)
        {
            Medal.AddMedal("Trophies", 2);
        }
		else if(Trophies >= 10)
        {
            Medal.AddMedal("Trophies", 1);
        }
    }
    #endregion

    #region Save / Load
    /// <summary>
    /// Loads the stored counters first. Refresh then overwrites UpgradesBought, UpgradeMaxed and
    /// Trophies with values rebuilt from PlayerData, and fills BussesBought, Achievements and Star,
    /// which Save writes but this method never reads back. Tiers are checked last so they see the
    /// rebuilt values.
    /// </summary>
    void Start()
    {
		Damage = (int)PlayerData.GetAchievementData("Damage");
        DamageFree = (int)PlayerData.GetAchievementData("DamageFree");
        Fast = (int)PlayerData.GetAchievementData("Fast");
        Jumps = (int)PlayerData.GetAchievementData("Jumps");
        // MilesDriven and Time keep their float values, while the other counters pass through an
        // int cast.
        MilesDriven = PlayerData.GetAchievementData("MilesDriven");
        UpgradeMaxed = (int)PlayerData.GetAchievementData("UpgradeMaxed");
        UpgradesBought = (int)PlayerData.GetAchievementData("UpgradesBought");
        TiresBought = (int)PlayerData.GetAchievementData("TiresBought");
        MoneyFound = (int)PlayerData.GetAchievementData("MoneyFound");
        CarsCrashed = (int)PlayerData.GetAchievementData("CarsCrashed");
        MoneySpent = (int)PlayerData.GetAchievementData("MoneySpent");
        Speed = (int)PlayerData.GetAchievementData("Speed");
        Time = PlayerData.GetAchievementData("Time");
        TimesParked = (int)PlayerData.GetAchievementData("TimesParked");
        Trophies = (int)PlayerData.GetAchievementData("Trophies");
		
		Refresh();
        CheckAchievements();
    }
    
    /// <summary>
    /// Writes the counters under the same keys Start reads, plus Star, BussesBought and
    /// Achievements, then calls PlayerData.Save.
    /// </summary>
    public static void Save()
    {
		PlayerData.SetAchievementData("Damage",	Damage);
		PlayerData.SetAchievementData("DamageFree", DamageFree);
		PlayerData.SetAchievementData("Fast", Fast);
		PlayerData.SetAchievementData("Jumps", Jumps);
		PlayerData.SetAchievementData("MilesDriven", MilesDriven);
		PlayerData.SetAchievementData("UpgradeMaxed", UpgradeMaxed);
		PlayerData.SetAchievementData("UpgradesBought", UpgradesBought);
		PlayerData.SetAchievementData("TiresBought", TiresBought);
		PlayerData.SetAchievementData("MoneyFound", MoneyFound);
		PlayerData.SetAchievementData("CarsCrashed", CarsCrashed);
		PlayerData.SetAchievementData("MoneySpent", MoneySpent);
		PlayerData.SetAchievementData("MoneySpent", MoneySpent);
		PlayerData.SetAchievementData("Speed", Speed);
		PlayerData.SetAchievementData("Time", Time);
		PlayerData.SetAchievementData("TimesParked", TimesParked);
		PlayerData.SetAchievementData("Trophies", Trophies);

		PlayerData.SetAchievementData("Star", Star);
		PlayerData.SetAchievementData("BussesBought", BussesBought);
		PlayerData.SetAchievementData("Achievements", Achievements);
        
        PlayerData.Save();
    }
    
    void Update ()
    {
        // Unscaled delta time keeps play time and the save timer running when Time.timeScale
        // changes, for example when it is set to 0.
        Time += UnityEngine.Time.unscaledDeltaTime;
        SaveTimer += UnityEngine.Time.unscaledDeltaTime;
        
		// Saves about every five seconds of real time. SaveTimer is reset to 0 rather than reduced
		// by 5, so any time past 5 is dropped.
		if(SaveTimer > 5)
		{
			Save();
			SaveTimer = 0;
		}
    }
    #endregion
}
