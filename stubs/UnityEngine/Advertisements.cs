// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). It answers as an ad service that
// has nothing to show: no ad is ready and a shown ad fails. Only a test's call (MakeReady) makes
// an ad ready and decides how showing it ends. The result is called back at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool ready;
		static ShowResult readyResult;

		/// <summary>Whether an ad can be shown now (any zone; null is the default zone).</summary>
		public static bool IsReady(string zoneId = null)
		{
			return ready;
		}

		/// <summary>Shows the ready ad, which answers the result the test set; with none ready it fails.</summary>
		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			var result = ready ? readyResult : ShowResult.Failed;
			ready = false;
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}

		/// <summary>Test call: one ad is ready; showing it ends with this result.</summary>
		public static void MakeReady(ShowResult result = ShowResult.Finished)
		{
			ready = true;
			readyResult = result;
		}

		/// <summary>Back to no ad ready.</summary>
		public static void Reset()
		{
			ready = false;
		}
	}
}
