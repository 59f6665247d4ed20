/*
 * Checks a first launch in Korean, from the Intro logo to the title with its version, best score,
 * starting gems, tutorial, title music and loaded sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests {
	// The Intro scene picks the logo by language and loads the sounds, then the title shows.
	[Fact]
	public void LaunchPicksTheLogoThenShowsTheTitleWithTheFirstGemsAndTheTutorial() {
		// With seconds 0 the launch starts without waiting, so single frames can catch the logo
		// before the title appears.
		Play.Boot(null, SystemLanguage.Korean, 1, 0);
		StandIn.Frame();
		Image logo = GameObject.Find("Logo").GetComponent<Image>();
		StandIn.Frame();
		Assert.Equal("logo_ko", logo.sprite.name);
		Play.Wait(0.5f);
		string screen = Play.Screen;
		Assert.Contains("Version: Ver.1.0", screen);
		Assert.Contains("BestScore: 0", screen);
		Assert.Contains("GemSum: X 250", screen);
		Assert.True(Play.Stage.m_tuturialPanel.activeSelf);
		Assert.Contains("sound: bgm_title", screen);
		Assert.Equal(23, Singleton<SoundManager>.Instance.gameObject.GetComponentsInChildren<AudioSource>().Length);
		Assert.Contains("[Analytics] first time experience F_Logo", Play.Log.ToString());
		Play.NoErrors();
	}
}
