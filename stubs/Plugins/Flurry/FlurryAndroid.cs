// Stand-in for the Flurry Analytics plugin for Android (class FlurryAndroid). A plain stand-in:
// it records the sessions started and the events logged, and sends nothing.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public class LoggedEvent
	{
		public string Name;
		public Dictionary<string, string> Parameters;
		public bool IsTimed;
	}

	public static readonly List<string> Sessions = new List<string>();
	public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();

	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)   // the flags are ignored
	{
		Sessions.Add(apiKey);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Events.Add(new LoggedEvent { Name = eventName, Parameters = new Dictionary<string, string>(parameters), IsTimed = isTimed });
	}
}
