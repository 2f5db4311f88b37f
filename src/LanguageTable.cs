/*
 * Returns UI text by key from one of two built-in tables, english and german. The language is
 * chosen lazily on the first GetText call from the device's system language, then cached in the
 * static CurrentLanguage, so every later call uses the same table. Keys are dotted names grouped
 * by screen, such as Upgrades.*, Settings.Input.*, Endscreen.* and Achievement.*. Achievement
 * entries mostly come as a Title plus Bronze, Silver and Gold descriptions.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All lookup is static, and Start and Update are empty, so GetText works whether or not an
/// instance of this component exists in a scene.
/// </summary>
public class LanguageTable : MonoBehaviour {

	/// <summary>
	/// An empty string means that no language has been picked yet, and GetText fills it in on its
	/// first call. Assigning "english" or "german" before that call skips system-language
	/// detection. Any other non-empty value makes the lookup in GetText throw KeyNotFoundException,
	/// because the dictionary indexer is used and there is no fallback.
	/// </summary>
	public static string CurrentLanguage = string.Empty;

	/// <summary>
	/// The outer key is the language name held in CurrentLanguage, and the inner map goes from text
	/// key to display text. Values are returned raw. The $1 in Upgrades.Confirmation.Title is left
	/// for the caller to replace, and "Costs: " and "Next step: " end with a space so appended text
	/// stays separated. BuyMoreCash0 and BuyMoreCash1 hold the two halves of one sentence. Numbers
	/// are plain text in each table rather than shared data; for example, the highspeed tiers read
	/// 40/50/60 mph in english and 65/80/95 kmh in german. The dictionaries are static and mutable,
	/// so entries added at runtime are visible to every caller.
	/// </summary>
	public static Dictionary<string, Dictionary<string, string>> Languages = new Dictionary<string, Dictionary<string, string>>()
	{
		{
			"english",	
			new Dictionary<string, string>()
			{
			    { "LoadingTitle", "Loading world..." },
			    { "LoadingText", "This may take a moment" },
			    { "ReverseParking", "Reverse parking" },
			    { "Upgrades.Title", "Tuning" },
			    { "Upgrades.Engine", "Engine" },
			    { "Upgrades.Suspension", "Suspension" },
			    { "Upgrades.Brakes", "Brakes" },
			    { "Upgrades.Resistance", "Health" },
			    { "Upgrades.ChangeTires", "Change Tires" },
			    { "Upgrades.Confirmation.Price", "Costs: " },
			    { "Upgrades.Confirmation.Title", "Improve $1?" },
			    { "Upgrades.Confirmation.Engine", "Engine" },
			    { "Upgrades.Confirmation.Suspension", "Suspension" },
			    { "Upgrades.Confirmation.Brakes", "Brakes" },
			    { "Upgrades.Confirmation.Resistance", "Health" },
			    { "Settings.Input.Choose", "Choose your controls" },
			    { "Settings.Input.SteeringTitle", "Steering" },
			    { "Settings.Input.SteeringTouch", "Touch controls" },
			    { "Settings.Input.SteeringTilt", "Tilt controls" },
			    { "Settings.Input.Options", "Options" },
			    { "Settings.Input.AutoAcceleration", "Auto accelerate" },
			    { "Settings.Input.AlwaysShowTouch", "Always show touch areas" },
			    { "Settings.Input.TiltAngle", "Tilt angle:" },
			    { "Endscreen.Title.Failed", "Failed" },
			    { "Endscreen.Title.Success", "Success" },
			    { "Endscreen.Parked", "Parked" },
			    { "Endscreen.Trophy", "Found" },
			    { "BuyMoreCash", "Buy more cash!" },
			    { "BuyMoreCash0", "After one purchase you will" },
			    { "BuyMoreCash1", "get no advertisments any more!" },
			    { "Achievement.Next", "Next step: " },
			    { "Achievement.Achievements.Title", "Achievement hunter" },
			    { "Achievement.Achievements.BronzeDescription", "Get 10 achievements" },
			    { "Achievement.Achievements.SilverDescription", "Get 20 achievements" },
			    { "Achievement.Achievements.GoldDescription", "Get all achievements" },
			    { "Achievement.BussesBought.Title", "Bus fleet" },
			    { "Achievement.BussesBought.BronzeDescription", "Get 2 busses" },
			    { "Achievement.BussesBought.SilverDescription", "Get 4 busses" },
			    { "Achievement.BussesBought.GoldDescription", "Get all busses" },
			    { "Achievement.UpgradesBought.Title", "Mechanic" },
			    { "Achievement.UpgradesBought.BronzeDescription", "Buy 4 Upgrades" },
			    { "Achievement.UpgradesBought.SilverDescription", "Buy 20 Upgrades" },
			    { "Achievement.UpgradesBought.GoldDescription", "Buy all Upgrades" },
			    { "Achievement.UpgradesBought2.Title", "Performance tweaker" },
			    { "Achievement.UpgradesBought2.BronzeDescription", "Upgrade 1 bus to max" },
			    { "Achievement.UpgradesBought2.SilverDescription", "Upgrade 2 busses to max" },
			    { "Achievement.UpgradesBought2.GoldDescription", "Upgrade 4 busses to max" },
			    { "Achievement.TiresBought.Title", "Tire collector" },
			    { "Achievement.TiresBought.BronzeDescription", "Buy 3 tires" },
			    { "Achievement.TiresBought.SilverDescription", "Buy 6 tires" },
			    { "Achievement.TiresBought.GoldDescription", "Buy all tires" },
			    { "Achievement.CarCrash.Title", "Car crasher" },
			    { "Achievement.CarCrash.BronzeDescription", "Crash with 20 cars" },
			    { "Achievement.CarCrash.SilverDescription", "Crash with 50 cars" },
			    { "Achievement.CarCrash.GoldDescription", "Crash with 100 cars" },
			    { "Achievement.Damage.Title", "Riot" },
			    { "Achievement.Damage.BronzeDescription", "Receive a total of 1000% damage" },
			    { "Achievement.Damage.SilverDescription", "Receive a total of 5000% damage" },
			    { "Achievement.Damage.GoldDescription", "Receive a total of 10000% damage" },
			    { "Achievement.DamageFree.Title", "Perfect parker" },
			    { "Achievement.DamageFree.BronzeDescription", "Park 10 times without taking damage" },
			    { "Achievement.DamageFree.SilverDescription", "Park 20 times without taking damage" },
			    { "Achievement.DamageFree.GoldDescription", "Park 50 times without taking damage" },
			    { "Achievement.Fast.Title", "Speeder" },
			    { "Achievement.Fast.BronzeDescription", "Park in 50% of the available time" },
			    { "Achievement.Fast.SilverDescription", "Park in 45% of the available time" },
			    { "Achievement.Fast.GoldDescription", "Park in 40% of the available time" },
			    { "Achievement.Highspeed.Title", "Highspeed" },
			    { "Achievement.Highspeed.BronzeDescription", "Drive 40mph for 10 seconds" },
			    { "Achievement.Highspeed.SilverDescription", "Drive 50mph for 10 seconds" },
			    { "Achievement.Highspeed.GoldDescription", "Drive 60mph for 10 seconds" },
			    { "Achievement.MilesDriven.Title", "Professional driver" },
			    { "Achievement.MilesDriven.BronzeDescription", "Drive 10 miles" },
			    { "Achievement.MilesDriven.SilverDescription", "Drive 25 miles" },
			    { "Achievement.MilesDriven.GoldDescription", "Drive 50 miles" },
			    { "Achievement.Jumps.Title", "Daredevil" },
			    { "Achievement.Jumps.BronzeDescription", "Make 10 jumps" },
			    { "Achievement.Jumps.SilverDescription", "Make 25 jumps" },
			    { "Achievement.Jumps.GoldDescription", "Make 50 jumps" },
			    { "Achievement.MoneySpent.Title", "Cashflow" },
			    { "Achievement.MoneySpent.BronzeDescription", "Spend 250.000$" },
			    { "Achievement.MoneySpent.SilverDescription", "Spend 500.000$" },
			    { "Achievement.MoneySpent.GoldDescription", "Spend 1.000.000$" },
			    { "Achievement.MoneyFound.Title", "Cash collector" },
			    { "Achievement.MoneyFound.BronzeDescription", "Collect 1.000$" },
			    { "Achievement.MoneyFound.SilverDescription", "Collect 2.000$" },
			    { "Achievement.MoneyFound.GoldDescription", "Collect 5.000$" },
			    { "Achievement.Speed.Title", "Leadfoot" },
			    { "Achievement.Speed.BronzeDescription", "Acclerate to 50mph 10 times" },
			    { "Achievement.Speed.SilverDescription", "Acclerate to 50mph 25 times" },
			    { "Achievement.Speed.GoldDescription", "Acclerate to 50mph 50 times" },
			    { "Achievement.Star.Title", "Star collector" },
			    { "Achievement.Star.BronzeDescription", "Get 30 stars" },
			    { "Achievement.Star.SilverDescription", "Get 60 stars" },
			    { "Achievement.Star.GoldDescription", "Get 90 stars" },
			    { "Achievement.Time.Title", "Enthusiast" },
			    { "Achievement.Time.BronzeDescription", "Play 30 minutes" },
			    { "Achievement.Time.SilverDescription", "Play 2 hours" },
			    { "Achievement.Time.GoldDescription", "Play 4 hours" },
			    { "Achievement.TimesParked.Title", "Accomplishment" },
			    { "Achievement.TimesParked.BronzeDescription", "Park 10 times" },
			    { "Achievement.TimesParked.SilverDescription", "Park 25 times" },
			    { "Achievement.TimesParked.GoldDescription", "Park 50 times" },
			    { "Achievement.Trophies.Title", "Collector" },
			    { "Achievement.Trophies.BronzeDescription", "Collect 10 hidden trophies" },
			    { "Achievement.Trophies.SilverDescription", "Collect 20 hidden trophies" },
			    { "Achievement.Trophies.GoldDescription", "Collect 30 hidden trophies" },
			}
		},
		{
			"german",	
			new Dictionary<string, string>()
			{
			    { "LoadingTitle", "Lade Welt..." },
			    { "LoadingText", "Dies kann einen Moment dauern" },
			    { "ReverseParking", "Rückwärts parken" },
			    { "Upgrades.Title", "Verbessern" },
			    { "Upgrades.Engine", "Motor" },
			    { "Upgrades.Suspension", "Federung" },
			    { "Upgrades.Brakes", "Bremsen" },
			    { "Upgrades.Resistance", "Lebensenergie" },
			    { "Upgrades.ChangeTires", "Reifen wechseln" },
			    { "Upgrades.Confirmation.Price", "Kosten: " },
			    { "Upgrades.Confirmation.Title", "$1 verbessern?" },
			    { "Upgrades.Confirmation.Engine", "Motor" },
			    { "Upgrades.Confirmation.Suspension", "Federung" },
			    { "Upgrades.Confirmation.Brakes", "Bremsen" },
			    { "Upgrades.Confirmation.Resistance", "Lebensenergie" },
			    { "Endscreen.Title.Failed", "Verloren" },
			    { "Endscreen.Title.Success", "Geschafft" },
			    { "Endscreen.Parked", "Geparkt" },
			    { "Endscreen.Trophy", "Gefunden" },
			    { "Settings.Input.Choose", "Wähle deine Steuerung" },
			    { "Settings.Input.SteeringTitle", "Lenkung" },
			    { "Settings.Input.SteeringTouch", "Touchsteuerung" },
			    { "Settings.Input.SteeringTilt", "Neigungssteuerung" },
			    { "Settings.Input.TiltAngle", "Neigungswinkel" },
			    { "Settings.Input.Options", "Optionen" },
			    { "Settings.Input.AutoAcceleration", "Automatisch beschleunigen" },
			    { "Settings.Input.AlwaysShowTouch", "Touchflächen immer anzeigen" },
			    { "BuyMoreCash", "Kaufe mehr Geld!" },
			    { "BuyMoreCash0", "Nach einem Kauf erhältst Du" },
			    { "BuyMoreCash1", "keine Werbung mehr!" },
			    { "Achievement.Next", "Nächste Stufe: " },
			    { "Achievement.Achievements.Title", "Achievementjäger" },
			    { "Achievement.Achievements.BronzeDescription", "Sammel 10 Achievements" },
			    { "Achievement.Achievements.SilverDescription", "Sammel 20 Achievements" },
			    { "Achievement.Achievements.GoldDescription", "Sammel alle Achievements" },
			    { "Achievement.BussesBought.Title", "Fuhrpark" },
			    { "Achievement.BussesBought.BronzeDescription", "Kaufe 2 Busse" },
			    { "Achievement.BussesBought.SilverDescription", "Kaufe 4 Busse" },
			    { "Achievement.BussesBought.GoldDescription", "Kaufe alle Busse" },
			    { "Achievement.Damage.Title", "Randale" },
			    { "Achievement.Damage.BronzeDescription", "Erhalte insgesamt 1000% Schaden" },
			    { "Achievement.Damage.SilverDescription", "Erhalte insgesamt 5000% Schaden" },
			    { "Achievement.Damage.GoldDescription", "Erhalte insgesamt 10000% Schaden" },
			    { "Achievement.CarCrash.Title", "Autocrasher" },
			    { "Achievement.CarCrash.BronzeDescription", "Crashe 20 Autos" },
			    { "Achievement.CarCrash.SilverDescription", "Crashe 50 Autos" },
			    { "Achievement.CarCrash.GoldDescription", "Crashe 100 Autos" },
			    { "Achievement.DamageFree.Title", "Perfekter Parker" },
			    { "Achievement.DamageFree.BronzeDescription", "Parke 10 mal ohne Schaden zu nehmen" },
			    { "Achievement.DamageFree.SilverDescription", "Parke 20 mal ohne Schaden zu nehmen" },
			    { "Achievement.DamageFree.GoldDescription", "Parke 50 mal ohne Schaden zu nehmen" },
			    { "Achievement.UpgradesBought.Title", "Mechaniker" },
			    { "Achievement.UpgradesBought.BronzeDescription", "Kaufe 4 Upgrades" },
			    { "Achievement.UpgradesBought.SilverDescription", "Kaufe 20 Upgrades" },
			    { "Achievement.UpgradesBought.GoldDescription", "Kaufe alle Upgrades" },
			    { "Achievement.UpgradesBought2.Title", "Leistungsmaximierer" },
			    { "Achievement.UpgradesBought2.BronzeDescription", "Upgrade 1 Bus maximal auf" },
			    { "Achievement.UpgradesBought2.SilverDescription", "Upgrade 2 Busse maximal auf" },
			    { "Achievement.UpgradesBought2.GoldDescription", "Upgrade 4 Busse maximal auf" },
			    { "Achievement.TiresBought.Title", "Reifensammler" },
			    { "Achievement.TiresBought.BronzeDescription", "Kaufe 3 Reifen" },
			    { "Achievement.TiresBought.SilverDescription", "Kaufe 6 Reifen" },
			    { "Achievement.TiresBought.GoldDescription", "Kaufe alle Reifen" },
			    { "Achievement.Fast.Title", "Raser" },
			    { "Achievement.Fast.BronzeDescription", "Parke in 50% der verfügbaren Zeit" },
			    { "Achievement.Fast.SilverDescription", "Parke in 45% der verfügbaren Zeit" },
			    { "Achievement.Fast.GoldDescription", "Parke in 40% der verfügbaren Zeit" },
			    { "Achievement.Highspeed.Title", "Hochgeschwindigkeit" },
			    { "Achievement.Highspeed.BronzeDescription", "Fahre 65kmh für 10 Sekunden" },
			    { "Achievement.Highspeed.SilverDescription", "Fahre 80kmh für 10 Sekunden" },
			    { "Achievement.Highspeed.GoldDescription", "Fahre 95kmh für 10 Sekunden" },
			    { "Achievement.MilesDriven.Title", "Professioneller Fahrer" },
			    { "Achievement.MilesDriven.BronzeDescription", "Fahre 10 Kilometer" },
			    { "Achievement.MilesDriven.SilverDescription", "Fahre 25 Kilometer" },
			    { "Achievement.MilesDriven.GoldDescription", "Fahre 50 Kilometer" },
			    { "Achievement.Jumps.Title", "Draufgänger" },
			    { "Achievement.Jumps.BronzeDescription", "Mache 10 Sprünge" },
			    { "Achievement.Jumps.SilverDescription", "Mache 25 Sprünge" },
			    { "Achievement.Jumps.GoldDescription", "Mache 50 Sprünge" },
			    { "Achievement.MoneySpent.Title", "Cashflow" },
			    { "Achievement.MoneySpent.BronzeDescription", "Gib 250.000$ aus" },
			    { "Achievement.MoneySpent.SilverDescription", "Gib 500.000$ aus" },
			    { "Achievement.MoneySpent.GoldDescription", "Gib 1.000.000$ aus" },
			    { "Achievement.MoneyFound.Title", "Geldsammler" },
			    { "Achievement.MoneyFound.BronzeDescription", "Sammel 1.000$" },
			    { "Achievement.MoneyFound.SilverDescription", "Sammel 2.000$" },
			    { "Achievement.MoneyFound.GoldDescription", "Sammel 5.000$" },
			    { "Achievement.Speed.Title", "Bleifuss" },
			    { "Achievement.Speed.BronzeDescription", "Beschleunige 10 mal auf 80kmh" },
			    { "Achievement.Speed.SilverDescription", "Beschleunige 25 mal auf 80kmh" },
			    { "Achievement.Speed.GoldDescription", "Beschleunige 50 mal auf 80kmh" },
			    { "Achievement.Star.Title", "Sternensammler" },
			    { "Achievement.Star.BronzeDescription", "Erhalte 30 Sterne" },
			    { "Achievement.Star.SilverDescription", "Erhalte 60 Sterne" },
			    { "Achievement.Star.GoldDescription", "Erhalte 90 Sterne" },
			    { "Achievement.Time.Title", "Liebhaber" },
			    { "Achievement.Time.BronzeDescription", "Spiele 30 Minuten" },
			    { "Achievement.Time.SilverDescription", "Spiele 2 Stunden" },
			    { "Achievement.Time.GoldDescription", "Spiele 4 Stunden" },
			    { "Achievement.TimesParked.Title", "Vollendung" },
			    { "Achievement.TimesParked.BronzeDescription", "Parke 10 mal" },
			    { "Achievement.TimesParked.SilverDescription", "Parke 25 mal" },
			    { "Achievement.TimesParked.GoldDescription", "Parke 50 mal" },
			    { "Achievement.Trophies.Title", "Sammler" },
			    { "Achievement.Trophies.BronzeDescription", "Sammel 10 versteckte Trophäen" },
			    { "Achievement.Trophies.SilverDescription", "Sammel 20 versteckte Trophäen" },
			    { "Achievement.Trophies.GoldDescription", "Sammel 30 versteckte Trophäen" },
			}
		}
	};

	public List<int> a = new List<int>(){ 1, 2, 3 };

	/// <summary>
	/// Gets its result from two dictionary lookups: first the language table, then the key inside
	/// it. Example: on a device set to German, with CurrentLanguage empty,
	/// GetText("Upgrades.Title") sets CurrentLanguage to "german" and returns "Verbessern"; later
	/// calls skip detection. A key missing from the chosen table throws KeyNotFoundException, and a
	/// null key throws ArgumentNullException.
	/// </summary>
	public static string GetText(string key)
	{
		// Only the empty string counts as unset. A null CurrentLanguage skips detection, and the
		// lookup below then throws ArgumentNullException.
		if(CurrentLanguage == string.Empty)
		{
			// Only SystemLanguage.German selects the german table. Every other system language,
			// including Unknown, falls back to english.
			if(Application.systemLanguage == SystemLanguage.German)
				CurrentLanguage = "german";
			else
				CurrentLanguage = "english";
		}

		// Nothing falls back across tables, so a key found only in english still throws when
		// german is the current language.
		return Languages[CurrentLanguage][key];
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
