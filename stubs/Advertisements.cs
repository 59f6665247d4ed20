// Stand-in for the Unity Ads SDK (rewarded video): an ad is ready once initialized and is watched to the end,
// unless a test's own call has it skipped.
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
		private static bool s_ready;
		private static bool s_skip;

		public static void SkipAdsForTest(bool skip)
		{
			s_skip = skip;
		}

		public static void Initialize(string gameId)
		{
			s_ready = true;
			Debug.Log("[Ads] initialized with game id " + gameId + ", an ad is ready");
		}

		public static bool IsReady()
		{
			return s_ready;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("[Ads] " + placementId + (s_skip ? " ad skipped" : " ad played to the end"));
			options.resultCallback(s_skip ? ShowResult.Skipped : ShowResult.Finished);
		}
	}
}
