// Stand-in for the Unity Analytics SDK (UnityEngine.Cloud.Analytics.UnityAnalytics). A plain
// stand-in: it records the project id started and the custom events given, and sends nothing.
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public class CustomEventRecord
		{
			public string Name;
			public Dictionary<string, object> Data;
		}

		public static readonly List<string> StartedProjects = new List<string>();
		public static readonly List<CustomEventRecord> Events = new List<CustomEventRecord>();

		public static void StartSDK(string projectId)
		{
			StartedProjects.Add(projectId);
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Events.Add(new CustomEventRecord { Name = customEventName, Data = new Dictionary<string, object>(eventData) });
		}
	}
}
