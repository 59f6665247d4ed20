// Stand-in for the IGAWorks analytics plugin (Adbrix, LiveOps): each call logs the event it would send.
namespace IgaworksUnityAOS
{
	/// <summary>
	/// Each call only writes a log line naming the event; nothing reaches the analytics service as
	/// it would with the plugin.
	/// </summary>
	public static class IgaworksUnityPluginAOS
	{
		public static void InitPlugin()
		{
			UnityEngine.Debug.Log("[Analytics] plugin initialized");
		}

		public static class Common
		{
			public static void startApplication()
			{
				UnityEngine.Debug.Log("[Analytics] application start");
			}

			public static void startSession()
			{
				UnityEngine.Debug.Log("[Analytics] session start");
			}
		}

		public static class Adbrix
		{
			public enum Currency { KR_KRW }

			public static void firstTimeExperience(string name)
			{
				UnityEngine.Debug.Log("[Analytics] first time experience " + name);
			}

			public static void retention(string name)
			{
				UnityEngine.Debug.Log("[Analytics] retention " + name);
			}

			public static void purchase(string orderId, string productId, string productName, double price, int quantity, Currency currency, string category)
			{
				UnityEngine.Debug.Log("[Analytics] purchase " + productId + " x" + quantity + " " + price + " " + currency + " (" + category + "), order " + orderId);
			}
		}

		public static class LiveOps
		{
			public static void requestPopupResource()
			{
				UnityEngine.Debug.Log("[Analytics] live ops popup resources requested");
			}

			public static void showPopUp(string tag)
			{
				UnityEngine.Debug.Log("[Analytics] live ops popup " + tag + " shown");
			}

			public static void initialize()
			{
				UnityEngine.Debug.Log("[Analytics] live ops campaigns initialized");
			}
		}
	}
}
