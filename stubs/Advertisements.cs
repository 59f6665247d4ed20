// Stand-in for the Unity Ads SDK (rewarded video): an ad is ready once initialized and is always watched to the end.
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
			Debug.Log("[Ads] " + placementId + " ad played to the end");
			options.resultCallback(ShowResult.Finished);
		}
	}
}
