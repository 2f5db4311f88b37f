/*
 * Static helpers turn game events into key/value dictionaries and send them through LogEvent.
 * LogEvent forwards each event to Unity Analytics off mobile platforms and to FlurryAndroid on
 * every platform. Each entry point first calls Initialize, which starts both sessions and records
 * that in a static flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tracking : MonoBehaviour
{
	public static bool Initialized = false;

	/// <summary>
	/// Identifiers passed when the analytics sessions are started.
	/// </summary>
	private const string unityAnalyticsProjectID = "YOUR_UNITY_ANALYTICS_PROJECT_ID";
	private const string flurryIOS = "YOUR_FLURRY_IOS_API_KEY";
	private const string flurryAndroid = "YOUR_FLURRY_ANDROID_API_KEY";

	public struct LevelData
	{
		public int LevelNum;
		public int AvailableTime;
		public int TimeLimit;
		public int TimeNeeded;
		public int DamageLimit;
		public int DamageTaken;
		public int Stars;
		public int Dollars;
		public int Bus;
		public bool Trophy;
	}

	public struct PerformanceData
	{
		public float high;
		public float average;
		public float low;
	}

	public static void EndApplication ( PerformanceData performanceData )
	{
		Initialize();
		Dictionary<string, object> dict = new Dictionary<string, object>
		{
			{"performance.average", performanceData.average},
			{"currentLevel", Application.loadedLevelName},
			{"bus.inputConcept", PlayerData.GetInputConcept()}
		};
		LogEvent("ApplicationEnd", dict);
	}

	public static void BusBought ( int busNumber, int busColor, int price )
	{
		Initialize();
		Dictionary<string, object> dict = new Dictionary<string, object>
		{
			{"busNumber", busNumber},
			{"price", price}
		};
		LogEvent("BusBought", dict);
	}

	public static void Achievement ( string name, int level )
	{
		Initialize();
		Dictionary<string, object> dict = new Dictionary<string, object>
		{
			{"name", name},
			{"level", level}
		};
		LogEvent("Achievement", dict);
	}

	public static void EndLevel ( PerformanceData performanceData, LevelData levelData, string reason )
	{
		Initialize();
		// Several numbers are packed into strings. Fps becomes average,low,high and time becomes
		// needed/limit/available. Damage becomes taken/(100 - limit), so 12 taken with limit 30
		// gives 12/70.
		Dictionary<string, object> dict = new Dictionary<string, object>
		{
			{"quality.fps", performanceData.average+ "," + performanceData.low + "," + performanceData.high},
			{"result.damage", levelData.DamageTaken + "/" + (100-levelData.DamageLimit)},
			{"result.time", levelData.TimeNeeded + "/" +  levelData.TimeLimit + "/" + levelData.AvailableTime},
			{"result.dollars", levelData.Dollars},
			{"result.stars", levelData.Stars},
			{"bus", levelData.Bus},
			{"bus.inputConcept", PlayerData.GetInputConcept()},
			{"level.num",levelData.LevelNum},
			{"reason",reason}
		};
		LogEvent("EndLevel", dict);
	}

	public static void Initialize ( )
	{
		// The flag makes the repeated calls from every event return without doing anything.
		if ( !Initialized )
		{
			// Unity Analytics starts only off mobile platforms, while the FlurryAndroid session
			// starts regardless.
			if ( Application.isMobilePlatform == false )
				UnityEngine.Cloud.Analytics.UnityAnalytics.StartSDK(unityAnalyticsProjectID);
			FlurryAndroid.onStartSession(flurryAndroid, false, false);
			Initialized = true;
		}
	}

	public static void LogEvent ( string name, Dictionary<string, object> data, bool isTimed = false )
	{
		Initialize();
		if ( Application.isMobilePlatform == false )
			UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent(name, data);
		// Unity Analytics receives the original object values; FlurryAndroid receives strings, so
		// each value is converted with ToString into a new dictionary.
		Dictionary<string, string> dict = new Dictionary<string, string>();
		foreach ( KeyValuePair<string, object> entry in data )
		{
			dict.Add(entry.Key, entry.Value.ToString());
		}
		FlurryAndroid.logEvent(name, dict, isTimed);
	}

	void Update ( )
	{

	}
}
