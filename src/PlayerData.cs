/*
 * Stores the player's progress and settings in PlayerPrefs through static getters and setters.
 * Each key is a fixed prefix, sometimes joined with a level, bus or item number. Numbered buses
 * and wheels count as owned when their key holds 1, and number 0 is always owned. Bus colors come
 * from per-bus default tables until a custom color is stored as an "r,g,b" string. Writes reach
 * PlayerPrefs at once, and Save writes them to disk.
 */
using UnityEngine;

public class PlayerData {

	public PlayerData()
	{
	}
	
	/// <summary>
	/// Default colors indexed by bus number. Each of the three tables has six entries, so the color
	/// getters need busID from 0 to 5.
	/// </summary>
	protected static Color[] StandardPrimaryColors =
	{
		new Color(1,1,1,1),
		new Color(1,1,1,1),
		new Color(1,0.5f,0.5f,1),
		new Color(1,1,0.2f,1),
		new Color(0.7f,0.4f,0,1),
		new Color(0.3f,0,0,1),
	};
	protected static Color[] StandardSecondaryColors =
	{
		new Color(1,0.2f,0.2f,1),
		new Color(0,0,0,1),
		new Color(1,0.4f,0.4f,1),
		new Color(0.1f,0.1f,0.1f,1),
		new Color(1,1,1,1),
		new Color(1,1,1,1),
	};
	protected static Color[] StandardThirdColors =
	{
		new Color(0.2f,0.2f,1,1),
		new Color(1,0.5f,0.5f,1),
		new Color(1,0.2f,0.2f,1),
		new Color(1,0.2f,0.2f,1),
		new Color(0,0,0,1),
		new Color(1,0,0,1),
	};
	
	public static void SetSoundVolume(float volume)
	{
		PlayerPrefs.SetFloat("SoundVolume",volume);
	}
	public static void SetMusicVolume(float volume)
	{
		PlayerPrefs.SetFloat("MusicVolume",volume);
	}
	public static void SetInputConcept(int concept)
	{
		PlayerPrefs.SetInt("InputConcept",concept);
	}
	
	public static void SetMedal(string Name, int Level)
	{
		PlayerPrefs.SetInt("Achievement_"+Name,Level);
	}
	public static int GetMedal(string Name)
	{
		return PlayerPrefs.GetInt("Achievement_"+Name,0);
	}
	public static void AddMoney(int money)
	{
		// Reads the balance with 0 as the default and adds the amount, so a negative amount spends
		// money.
		PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money",0)+money);
	}
	
	public static void SetLevelStars(int levelID, int stars)
	{
		// Only raises the stored record. With 2 stars stored, a call with 1 keeps 2 and a call
		// with 3 stores 3. A level with no record reads as 0.
		if (PlayerPrefs.GetInt("Stars"+levelID) < stars)
		{
			PlayerPrefs.SetInt("Stars"+levelID, stars);
		}
	}
	
	public static float GetInputTilt()
	{
		return PlayerPrefs.GetFloat("InputTilt",0.5f);
	}
	public static void SetInputTilt(float val)
	{
		PlayerPrefs.SetFloat("InputTilt",val);
	}
	public static void SetSelectedBus(int ID)
	{
		PlayerPrefs.SetInt("SelectedBus",ID);
	}
	public static int GetSelectedBus()
	{
		return PlayerPrefs.GetInt("SelectedBus",0);
	}
	public static int GetMoney()
	{
		return PlayerPrefs.GetInt("Money",0);
	}
	
	public static void AddTrophy(int level)
	{
		PlayerPrefs.SetInt("Trophy"+level,1);
	}
	public static bool GetTrophy(int level)
	{
		return PlayerPrefs.GetInt("Trophy"+level,0)==1;
	}
	public static int GetStars()
	{
		int total=0;
		// Sums the star records of levels 0 to 98; a level with no record adds 0.
		for (int i=0; i<99; i++)
		{
			total += PlayerData.GetLevelStars(i);
		}
		return total;
	}
	//Achievement
	public static void SetAchievementData(string AchievementName, float data)
	{
		PlayerPrefs.SetFloat("Progress_"+AchievementName, data);
	}
	public static float GetAchievementData(string AchievementName)
	{
		return PlayerPrefs.GetFloat("Progress_"+AchievementName, 0);
	}
	public static void SetLevelTime(int levelID, int time)
	{
		PlayerPrefs.SetInt("Time"+levelID,time);
	}
	public static int GetLevelTime(int levelID)
	{
		return PlayerPrefs.GetInt("Time"+levelID);
	}
	//Stars
	public static int GetLevelStars(int levelID)
	{
		return PlayerPrefs.GetInt("Stars"+levelID);
	}
	//Stuff
	public static int GetInputConcept()
	{
		return PlayerPrefs.GetInt("InputConcept");
	}
	public static bool WasInOptions()
	{
		return PlayerPrefs.GetInt("WasInOptions",0)==1;
	}
	public static void SetWasInOptions()
	{
		PlayerPrefs.SetInt("WasInOptions",1);
	}
	//Sound
	public static float GetSoundVolume()
	{
		return PlayerPrefs.GetFloat("SoundVolume",1);
	}
	public static float GetMusicVolume()
	{
		return PlayerPrefs.GetFloat("MusicVolume",1);
	}
	//Buses
	public static bool IsBusBought(int busID)
	{
		if (busID == 0) return true;
		return PlayerPrefs.GetInt("Bus"+busID,0) == 1;
	}
	public static void BusBought(int busID)
	{
		PlayerPrefs.SetInt("Bus"+busID,1);
	}
	
	//Otrher items
	public static void BoughtItem()
	{
		// Marks the purchase by storing a fixed value under a fixed key. SkipAds returns true only
		// when exactly that value is found under the same key.
		PlayerPrefs.SetString("kdjm4k2j3l192","ir8sjdhwnm32");
	}
	public static bool SkipAds()
	{
		return PlayerPrefs.GetString("kdjm4k2j3l192",string.Empty) == "ir8sjdhwnm32";
	}
	public static void BoughtWheels(int wheels)
	{
		PlayerPrefs.SetInt("Wheels"+wheels,1);
	}
	public static bool IsWheelsBought(int wheels)
	{
		if (wheels == 0) return true;
		return PlayerPrefs.GetInt("Wheels"+wheels,0) == 1;
	}
	
	//Colors
	public static Color GetBusPrimaryColor(int busID)
	{
		string stored = PlayerPrefs.GetString(busID+"_pColor",string.Empty);
		// The default is taken first and replaced only when a stored string exists. A busID
		// outside 0 to 5 throws here, before any stored value is checked.
		Color color=StandardPrimaryColors[busID];
		if (stored!=string.Empty)
		{
			color = ParseColor(stored);
		}
		return color;
	}
	public static void SetBusPrimaryColor(int busID, Color c)
	{
		PlayerPrefs.SetString(busID+"_pColor",ParseColorToString(c));
	}
	public static Color GetBusSecondaryColor(int busID)
	{
		string stored = PlayerPrefs.GetString(busID+"_sColor",string.Empty);
		Color color=StandardSecondaryColors[busID];
		if (stored!=string.Empty)
		{
			color = ParseColor(stored);
		}
		return color;
	}
	public static void SetBusSecondaryColor(int busID, Color c)
	{
		PlayerPrefs.SetString(busID+"_sColor",ParseColorToString(c));
	}
	public static Color GetBusThirdColor(int busID)
	{
		string stored = PlayerPrefs.GetString(busID+"_tColor",string.Empty);
		Color color=StandardThirdColors[busID];
		if (stored!=string.Empty)
		{
			color = ParseColor(stored);
		}
		return color;
	}
	public static void SetBusThirdColor(int busID, Color c)
	{
		PlayerPrefs.SetString(busID+"_tColor",ParseColorToString(c));
	}
	public static int GetWheels(int BusID)
	{
		return PlayerPrefs.GetInt(BusID+"_wheels",0);
	}
	public static void SetWheels(int BusID, int wheels)
	{
		PlayerPrefs.SetInt(BusID+"_wheels",wheels);
	}
	
	//Upgrades
	public static void AddEngineUpgrade(int busID)
	{
		// Reads the current count through the matching getter, which defaults to 0, so the first
		// upgrade stores 1.
		PlayerPrefs.SetInt(busID+"_eUpgrades",GetEngineUpgrades(busID)+1);
	}
	public static void AddSuspensionUpgrade(int busID)
	{
		PlayerPrefs.SetInt(busID+"_sUpgrades",GetSuspensionUpgrades(busID)+1);
	}	
	public static void AddResistanceUpgrade(int busID)
	{
		PlayerPrefs.SetInt(busID+"_rUpgrades",GetResistanceUpgrades(busID)+1);
	}
	public static void AddBrakeUpgrade(int busID)
	{
		PlayerPrefs.SetInt(busID+"_bUpgrades",GetBrakeUpgrades(busID)+1);
	}
	public static int GetEngineUpgrades(int busID)
	{
		return PlayerPrefs.GetInt(busID+"_eUpgrades",0);
	}
	public static int GetSuspensionUpgrades(int busID)
	{
		return PlayerPrefs.GetInt(busID+"_sUpgrades",0);
	}
	public static int GetResistanceUpgrades(int busID)
	{
		return PlayerPrefs.GetInt(busID+"_rUpgrades", 0);
	}
	public static int GetBrakeUpgrades(int busID)
	{
		return PlayerPrefs.GetInt(busID+"_bUpgrades", 0);
	}
	
	public static bool GetInputAutoAccelerate()
	{
		// Booleans are stored as ints: 1 for true, 0 for false.
		return PlayerPrefs.GetInt("S_AA",0)==1;
	}
	public static bool GetInputAlwaysShowTouch()
	{
		return PlayerPrefs.GetInt("S_AST",0)==1;
	}
	public static void SetInputAutoAccelerate(bool enabled)
	{
		PlayerPrefs.SetInt("S_AA",enabled?1:0);
	}
	public static void SetInputAlwaysShowTouch(bool enabled)
	{
		PlayerPrefs.SetInt("S_AST",enabled?1:0);
	}
	
	//Private
	protected static Color ParseColor(string s)
	{
		// Expects three comma-separated integers from 0 to 255. Alpha is not stored, so colors
		// read back are always opaque.
		string[] parts = s.Split(new string[]{","},System.StringSplitOptions.None);
		int r = int.Parse(parts[0]);
		int g = int.Parse(parts[1]);
		int b = int.Parse(parts[2]);
		return new Color(r/255f,g/255f,b/255f,1);
	}
	protected static string ParseColorToString(Color c)
	{
		// Truncates each channel to an integer. A channel of 0.5 becomes 127, which ParseColor
		// reads back as about 0.498.
		return ((int)(c.r*255))+","+((int)(c.g*255))+","+((int)(c.b*255));
	}

	public static void Save()
	{
		// Writes all pending PlayerPrefs changes to disk; QualityManager calls this when the
		// application quits.
		PlayerPrefs.Save();
	}
}
