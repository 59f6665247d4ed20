// Stand-in for the Facebook SDK: initializes at once and logs the app activation.
namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			UnityEngine.Debug.Log("[Facebook] SDK initialized");
			onInitComplete();
		}

		public static void ActivateApp()
		{
			UnityEngine.Debug.Log("[Facebook] app activation event sent");
		}
	}
}
