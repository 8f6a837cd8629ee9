// Stands in for Unity Analytics (UnityEngine.Analytics and the older UnityEngine.Cloud.Analytics
// SDK): a plain stand-in written for this project, not the library. Nothing is sent: every event is
// recorded so a test can read it.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		/// <summary>Every event sent, in order: name and data.</summary>
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Cloud.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class UnityAnalytics
	{
		/// <summary>The app id the SDK was started with (null until started).</summary>
		public static string AppId;
		/// <summary>Every event sent, in order: name and data.</summary>
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult StartSDK(string appId)
		{
			AppId = appId;
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			return AnalyticsResult.Ok;
		}
	}
}
