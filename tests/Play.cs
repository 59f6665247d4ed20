using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the host joins it: a fresh data folder, the Intro scene, then the title.
static class Play {
	public static StringWriter Log;
	public static string Dir;

	// A first launch in a new data folder, or a relaunch in the given one, up to the title
	// (or, with seconds 0, only asked for).
	public static void Boot(string dir = null, SystemLanguage language = SystemLanguage.English, int seed = 1, float seconds = 0.5f) {
		Dir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
		Log = new StringWriter();
		System.Console.SetError(Log);
		UnityPlayer.Launch(Dir, language, seed);
		UnityPlayer.Wait(seconds);
	}

	// The title with the tutorial closed, then a game started without enemies unless asked for.
	public static void StartGame(bool enemies = false) {
		if (Stage.m_tuturialPanel.activeSelf) Tap("TutorialClose");
		if (!enemies) App.SetEnermyCount(-1);
		Tap("Start");
	}

	public static Stage Stage { get { return (Stage)Object.FindObjectOfType(typeof(Stage)); } }
	public static AppData App { get { return Singleton<AppData>.Instance; } }
	public static string Screen { get { return UnityPlayer.ScreenText(); } }

	public static void Tap(string name, int n = 1) { Assert.True(UnityPlayer.Tap(name, n), "no button " + name); }
	public static void Swipe(string dir) { Assert.True(UnityPlayer.Swipe(dir)); }
	public static void Wait(float seconds) { UnityPlayer.Wait(seconds); }

	// The player dies, and the death effect plays out.
	public static void Die() {
		Stage.GetPlayer().DeathProcess();
		Wait(1.5f);
	}

	// No exception was caught and logged by the engine.
	public static void NoErrors() { Assert.DoesNotContain("Error:", Log.ToString()); }
}
