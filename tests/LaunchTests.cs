using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests {
	[Fact]
	public void LaunchShowsTheTitleWithTheFirstGemsAndTheTutorial() {
		Play.Boot();
		string screen = Play.Screen;
		Assert.Contains("Version: Ver.1.0", screen);
		Assert.Contains("BestScore: 0", screen);
		Assert.Contains("GemSum: X 250", screen);
		Assert.True(Play.Stage.m_tuturialPanel.activeSelf);
		Assert.Contains("sound: bgm_title", screen);
		Assert.Contains("[Analytics] first time experience F_Logo", Play.Log.ToString());
		Play.NoErrors();
	}
}
