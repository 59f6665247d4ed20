/*
 * Drives the game through the host the way a player would: each test boots through Play, taps
 * buttons by name, presses back or waits, then checks the printed screen text, the log,
 * PlayerPrefs and the AppData and Stage fields. Play.Boot(Play.Dir) relaunches over the data
 * already written, so saved values can be checked across launches, while a bare Play.Boot starts
 * over. PlayerPrefs, the singletons and Purchaser's static fields outlive a boot, so tests that
 * buy reset the store first and switch approvals off in a finally block. Most tests end with
 * Play.NoErrors.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests {
	// The tutorial closed comes back on the next launch; closed for good it stays away.
	[Fact]
	public void TutorialClosedReturnsOnRelaunchUnlessClosedForGood() {
		Play.Boot();
		Play.Tap("TutorialClose");
		Assert.False(Play.Stage.m_tuturialPanel.activeSelf);
		// A relaunch on the same data: the plain close saved nothing, so the tutorial text is back
		// on screen.
		Play.Boot(Play.Dir);
		Assert.Contains("TutorialText", Play.Screen);
		Play.Tap("TutorialNever");
		// TutorialNever is the one choice that writes the TUTURIAL key, which the third launch
		// then reads to keep the panel hidden.
		Assert.Equal(1, PlayerPrefs.GetInt("TUTURIAL", 0));
		Play.Boot(Play.Dir);
		Assert.False(Play.Stage.m_tuturialPanel.activeSelf);
		Play.NoErrors();
	}

	// The sound button turns the sound off (icons, group volumes, saved); a relaunch keeps it.
	[Fact]
	public void SoundOffChangesIconsAndVolumesAndIsKept() {
		Play.Boot();
		// Sound starts on, at full volume, before anything is tapped.
		AssertSound("btn_sound_on", 1);
		Play.Tap("TutorialClose");
		Play.Tap("Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("SOUND", -1));
		AssertSound("btn_sound_off", 0);
		Play.Boot(Play.Dir);
		AssertSound("btn_sound_off", 0);
		Play.Tap("TutorialClose");
		Play.Tap("Sound");
		AssertSound("btn_sound_on", 1);
		Play.NoErrors();
	}

	// The shop lists three packs and the ghosts; an owned ghost is selected (NEW goes, saved) and its skill scores in play.
	[Fact]
	public void ShopListsPacksAndGhostsAndSelectsAnOwnedGhostWhoseSkillApplies() {
		Play.Boot();
		GhostCell gold = Ghost(7);
		// Owning all of ghost 7's parts and setting m_first marks it as owned and new, which is
		// what shows the shop's NEW label.
		gold.m_buy = gold.m_parts;
		gold.m_first = 1;
		Play.Tap("TutorialClose");
		Play.Tap("Shop");
		ShopPanel shop = Shop();
		string screen = Play.Screen;
		Assert.Equal(3, Regex.Matches(screen, "GemName:").Count);
		Assert.Contains("GemName: 6000 Gems\nGemPrice: 6000", screen);
		Assert.Contains("GhostName: Purple Ghost\nGhostType: Rare\nGhostSkill: Laser+2\nSelectLabel: (0/6)", screen);
		Assert.True(shop.m_newLabel.activeSelf);
		// Tap counts same-named buttons in drawing order, so the eighth Select belongs to ghost
		// index 7 when the ghost rows start at index 0.
		Play.Tap("Select", 8);
		Assert.False(shop.m_newLabel.activeSelf);
		string saved = PlayerPrefs.GetString("SAVED_DATA");
		// Selecting ghost 7 must clear its first flag and mark it in use, and ghost 0 must lose
		// its use flag, all in the saved JSON.
		Assert.Matches("\"index\":7,[^}]*\"first\":0,\"use\":1", saved);
		Assert.Matches("\"index\":0,[^}]*\"use\":0", saved);
		Play.Tap("ShopClose");
		Assert.False(Play.Stage.m_shopPanel.activeSelf);
		Play.StartGame();
		Play.Stage.SetScore(1);
		// With ghost 7 in use, one point becomes a shown score of 4.
		Assert.Contains("Score: 4", Play.Screen);
		Play.NoErrors();
	}

	// A confirmed draw costs 50 gems, adds a part, counts the pull, shows the card; a surplus gives 10 back; short, a popup.
	[Fact]
	public void GachaDrawCostsGemsAddsAPartAndRefundsASurplus() {
		Play.Boot();
		Play.Tap("TutorialClose");
		Play.Tap("Shop");
		Play.Tap("Gacha");
		Assert.Contains("Would you like to use 50Gems to buy?", Play.Screen);
		Play.Tap("Yes");
		GameObject card = Shop().m_gachaPanel.GetComponent<GachaPanel>().m_gachaResult;
		Assert.False(card.activeSelf);
		// Five seconds let the draw play out until the result card appears.
		Play.Wait(5f);
		Assert.True(card.activeSelf);
		GhostCell drawn = Play.App.m_gachaGhostCell;
		Assert.Equal(1, drawn.m_buy);
		Assert.Equal(1, PlayerPrefs.GetInt("GACHA", 0));
		// The draw costs 50 of the first 250 gems: 250 - 50 = 200.
		Assert.Equal(200, PlayerPrefs.GetInt("GEM", 0));
		Assert.Contains("ResultName: " + drawn.m_name + "\nResultParts: (1/" + drawn.m_parts + ")\nResultGemTotal: 200", Play.Screen);
		// Every ghost is made complete, so the next draw can only hit a finished ghost and must
		// refund.
		foreach (GhostCell g in Play.App.m_buyItemArr) g.m_buy = g.m_parts;
		Play.Tap("GachaClose");
		Play.Tap("Gacha");
		Play.Tap("Yes");
		Play.Tap("Skip");
		Assert.True(card.activeSelf);
		Assert.Contains("ResultPayBack: Already completed? Cashback 10Gems.", Play.Screen);
		// 200 - 50 + 10 cashback = 160.
		Assert.Equal(160, PlayerPrefs.GetInt("GEM", 0));
		// 160 - 120 = 40, below the 50 a draw needs, so the next Gacha tap brings up the shortage
		// popup.
		Play.Stage.SetGem(-120);
		Play.Tap("GachaClose");
		Play.Tap("Gacha");
		Assert.Contains("Not enough Gem(s).", Play.Screen);
		Play.Tap("No");
		Assert.Equal(40, Play.App.GetGem());
		// The refused draw neither spends gems nor counts a pull, so the counter stays at 2.
		Assert.Equal(2, PlayerPrefs.GetInt("GACHA", 0));
		Play.NoErrors();
	}

	// Packs, no-ads and restore stay unpaid; approved, a pack adds its gems and no-ads is saved and hides the banner.
	[Fact]
	public void PurchasesStayUnpaidUnlessApproved() {
		// Purchaser keeps its store controller in static fields; clearing them keeps an earlier
		// test's store out of this boot.
		ResetStore();
		Play.Boot();
		Play.Tap("TutorialClose");
		Play.Tap("Shop");
		Play.Tap("BuyGem");
		Play.Tap("ShopClose");
		Play.Tap("NoAds");
		Play.Tap("Restore");
		string log = Play.Log.ToString();
		Assert.Contains("[Store] purchase sheet for gem_1000 closed without paying", log);
		Assert.Contains("[Store] purchase sheet for noad closed without paying", log);
		Assert.Contains("BuyProductID: FAIL", log);
		// Unpaid purchases leave the first 250 gems untouched and no AD key saved.
		Assert.Equal(250, Play.App.GetGem());
		Assert.Equal(0, PlayerPrefs.GetInt("AD", 0));
		try {
			UnityPurchasing.ApprovePurchasesForTest(true);
			Play.Tap("Shop");
			Play.Tap("BuyGem");
			// 250 + 1000 from the first pack = 1250.
			Assert.Contains("GemSum: X 1250", Play.Screen);
			Assert.Equal(1250, PlayerPrefs.GetInt("GEM", 0));
			// Buying gems alone must not hide the banner; only NoAds does.
			Assert.DoesNotContain("[AdMob] banner hidden", Play.Log.ToString());
			Play.Tap("ShopClose");
			Play.Tap("NoAds");
			Assert.Equal(1, PlayerPrefs.GetInt("AD", 0));
			Assert.Contains("[AdMob] banner hidden", Play.Log.ToString());
		} finally {
			UnityPurchasing.ApprovePurchasesForTest(false);
		}
		Play.NoErrors();
	}

	// A game's results report the best score, and Ranking shows it.
	[Fact]
	public void RankingShowsTheBestScoreReportedAfterAGame() {
		Play.Boot();
		Play.StartGame();
		// The score is set directly so the reported value is known exactly.
		Play.App.SetScore(987654);
		Play.Die();
		Play.Tap("NoThanks");
		Play.Tap("ResultClose");
		Play.Tap("Ranking");
		string log = Play.Log.ToString();
		Assert.Contains("[Leaderboard] score 987654 reported to " + GooglePlayLogin.LEADERBOARD_ID, log);
		Assert.Contains("[Leaderboard] " + GooglePlayLogin.LEADERBOARD_ID + " best 987654", log);
		Play.NoErrors();
	}

	// The Facebook page opens in a web view with the sound off; the back key closes it and restores the sound.
	[Fact]
	public void FacebookPageMutesTheSoundUntilBackClosesIt() {
		Play.Boot();
		Play.Tap("TutorialClose");
		Play.Tap("Facebook");
		Assert.Contains("[WebView] loading " + Constant.FACEBOOK_PAGE, Play.Log.ToString());
		// While the web view is open the icon still reads on but every source is silent.
		AssertSound("btn_sound_on", 0);
		UnityPlayer.Back();
		Assert.Contains("[WebView] closed", Play.Log.ToString());
		AssertSound("btn_sound_on", 1);
		// Back here closes the web view instead of opening the exit popup.
		Assert.False(Play.Stage.m_exitPop.gameObject.activeSelf);
		Play.NoErrors();
	}

	// Share offers the store link built from the application identifier.
	[Fact]
	public void ShareOffersTheStoreLink() {
		Play.Boot();
		Play.Tap("TutorialClose");
		Play.Tap("Share");
		Assert.Contains("[Share] Try this game! https://play.google.com/store/apps/details?id=" + Application.identifier, Play.Log.ToString());
		Play.NoErrors();
	}

	// Every 6th title visit shows the rate prompt: Later, Rate (store page, never again), NoRate (never again).
	[Fact]
	public void RatePromptShowsOnEverySixthTitleVisit() {
		Play.Boot();
		Play.Tap("TutorialClose");
		Play.App.SetEnermyCount(-1);
		GameObject prompt = Play.Stage.m_thankPupupPanel;
		// The launch's own title visit plus four returns make five, one short of the sixth.
		for (int i = 0; i < 4; i++) Visit();
		Assert.False(prompt.activeSelf);
		Visit();
		Assert.True(prompt.activeSelf);
		Assert.Contains("ThankTitle: THANK YOU", Play.Screen);
		Assert.Contains("ThankLater: later", Play.Screen);
		Play.Tap("Later");
		Assert.False(prompt.activeSelf);
		// Later does not stop the prompt: five more returns stay quiet and the sixth brings it
		// back.
		for (int i = 0; i < 5; i++) Visit();
		Assert.False(prompt.activeSelf);
		Visit();
		Assert.True(prompt.activeSelf);
		Play.Tap("Rate");
		Assert.Contains("[Browser] open market://details?id=", Play.Log.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("APP_RATE", 0));
		// After Rate the APP_RATE key is set, so six more returns never show it.
		for (int i = 0; i < 6; i++) Visit();
		Assert.False(prompt.activeSelf);
		Play.NoErrors();
		Play.Boot();
		// A fresh boot with the prompt forced on tests NoRate without counting visits.
		Play.Stage.m_thankPupupPanel.SetActive(true);
		Play.Tap("NoRate");
		Assert.False(Play.Stage.m_thankPupupPanel.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("APP_RATE", 0));
		// NoRate saves the same key but opens no store page.
		Assert.DoesNotContain("[Browser]", Play.Log.ToString());
		Play.NoErrors();
	}

	// Back on the title opens the exit popup; ExitNo closes it; ExitYes ends the program at once.
	[Fact]
	public void BackOnTheTitleOffersExitAndYesEndsTheProgram() {
		Play.Boot();
		Play.Tap("TutorialClose");
		UnityPlayer.Back();
		Assert.Contains("ExitMessage: Are you sure you want to quit?", Play.Screen);
		Play.Tap("ExitNo");
		Assert.False(Play.Stage.m_exitPop.gameObject.activeSelf);
		Play.NoErrors();
		// ExitYes ends the whole process, so it runs in a separate host process on a fresh
		// temporary data directory.
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		info.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Host.dll"));
		info.ArgumentList.Add("--data");
		info.ArgumentList.Add(Directory.CreateTempSubdirectory("game").FullName);
		using (Process host = Process.Start(info)) {
			host.StandardInput.Write("back\ntap ExitYes\nwait 1\n");
			host.StandardInput.Close();
			// Standard error is redirected too; reading it asynchronously keeps the child from
			// blocking on a full pipe while standard output is read to the end.
			host.BeginErrorReadLine();
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			// Program echoes each line before running it, so the missing echo of wait shows the
			// loop stopped right after ExitYes.
			Assert.Contains("> tap ExitYes", output);
			Assert.DoesNotContain("> wait", output);
		}
	}

	// A title banner hidden in play; an interstitial after more than 3 play starts; no banner or NoAds once bought.
	[Fact]
	public void AdsShowABannerOnTheTitleAndAnInterstitialAfterFourPlayStarts() {
		Play.Boot();
		Play.Tap("TutorialNever");
		// Closing the tutorial for good leaves the title showing exactly one banner.
		Assert.Equal(1, Count("[AdMob] banner " + AdMobManager.BANNER_ID + " loaded and shown"));
		Play.App.SetEnermyCount(-1);
		Play.Tap("Start");
		Assert.Equal(1, Count("[AdMob] banner hidden"));
		Play.Tap("Pause");
		Play.Tap("Leave");
		Play.Tap("Yes");
		// Leaving play for the title loads and shows the banner again.
		Assert.True(Count("[AdMob] banner " + AdMobManager.BANNER_ID + " loaded and shown") > 1);
		Visit();
		Visit();
		Assert.Equal(0, Count("[AdMob] interstitial shown"));
		Visit();
		Play.App.AdMobCheck();
		// Start and three visits make four play starts; the fourth, followed by AdMobCheck, shows
		// one interstitial.
		Assert.Equal(1, Count("[AdMob] interstitial shown"));
		Play.NoErrors();
		Play.Boot(Play.Dir);
		Assert.Equal(0, Count("[AdMob] interstitial shown"));
		// With the no-ads purchase saved, the next launch shows no banner at all and hides the
		// NoAds button.
		PlayerPrefs.SetInt("AD", 1);
		Play.Boot(Play.Dir);
		Assert.Equal(0, Count("[AdMob] banner"));
		Assert.False(Play.Stage.m_nodadBtn.activeSelf);
		Play.NoErrors();
	}

	// Gems (the first 250 too, granted once), best score, sound, tutorial, ghosts and counters survive relaunches.
	[Fact]
	public void GemsScoreSoundTutorialGhostsAndCountersSurviveRelaunches() {
		Play.Boot();
		// The second launch must not grant the first 250 gems again.
		Play.Boot(Play.Dir);
		Assert.Contains("GemSum: X 250", Play.Screen);
		Play.Tap("TutorialNever");
		Play.Tap("Sound");
		Play.StartGame();
		Play.App.SetScore(30);
		Play.Die();
		Play.Tap("NoThanks");
		Play.Tap("ResultClose");
		Visit();
		Visit();
		Play.Tap("Shop");
		Play.Tap("Gacha");
		Play.Tap("Yes");
		Play.Tap("Skip");
		GhostCell drawn = Play.App.m_gachaGhostCell;
		int gems = Play.App.GetGem();
		// The draw at 832 spent gems, so a kept value below 250 proves the new total was saved.
		Assert.True(gems < 250);
		Play.Boot(Play.Dir);
		string screen = Play.Screen;
		Assert.Contains("GemSum: X " + gems, screen);
		Assert.Contains("BestScore: 30", screen);
		Assert.False(Play.Stage.m_tuturialPanel.activeSelf);
		Assert.Equal("btn_sound_off", Play.Stage.m_SoundImage.sprite.name);
		Assert.Equal(drawn.m_buy, Ghost(drawn.m_index).m_buy);
		Assert.Equal(1, PlayerPrefs.GetInt("GACHA", 0));
		Play.App.SetEnermyCount(-1);
		// The interstitial after this one visit shows only if the play-start count from before the
		// relaunch was kept.
		Visit();
		Assert.Equal(1, Count("[AdMob] interstitial shown"));
		Play.NoErrors();
	}

	// AppData: gems never go below 0; saved ghosts round trip through SAVED_DATA; broken data is refused.
	[Fact]
	public void AppDataClampsGemsAndRoundTripsSavedGhosts() {
		Play.Boot();
		AppData app = Play.App;
		// 250 - 1000 would go negative; the total stops at 0.
		app.SetGem(-1000);
		Assert.Equal(0, app.GetGem());
		GhostCell ghost = Ghost(5);
		ghost.m_buy = 4;
		ghost.m_first = 1;
		ghost.m_use = 1;
		app.SavedData();
		// The fields are zeroed so only a real load can bring back 4, 1 and 1.
		ghost.m_buy = ghost.m_first = ghost.m_use = 0;
		Assert.True(app.LoadUserSavedData());
		Assert.Equal(new[] { 4, 1, 1 }, new[] { ghost.m_buy, ghost.m_first, ghost.m_use });
		// A cut-off JSON string must make the load return false.
		PlayerPrefs.SetString("SAVED_DATA", "{\"ghost_list\":[{\"index\":5,");
		Assert.False(app.LoadUserSavedData());
		Play.NoErrors();
	}

	// AppData.DoGachaPlay: up to 50 pulls, up to 120 and beyond give Legends at 6%, 16% and 21% (Normals 84%, 64%, 54%).
	[Fact]
	public void GachaRatesFollowThePullCount() {
		Play.Boot();
		int[] pulls = { 50, 120, 121 }, legends = new int[3], normals = new int[3];
		for (int t = 0; t < 3; t++) {
			for (int i = 0; i < 400; i++) {
				// DoGachaPlay counts its own pull, so the counter is reset before each draw to
				// stay in one rate tier; the last left 121 + 1 = 122.
				PlayerPrefs.SetInt("GACHA", pulls[t]);
				Play.App.DoGachaPlay();
				if (Play.App.m_gachaGhostCell.m_type == "Legend") legends[t]++;
				if (Play.App.m_gachaGhostCell.m_type == "Normal") normals[t]++;
			}
		}
		// Over 400 draws, 6%, 16% and 21% expect 24, 64 and 84 Legends; the bands touch but do not
		// overlap, so each tier is told apart.
		Assert.InRange(legends[0], 8, 43);
		Assert.InRange(legends[1], 44, 73);
		Assert.InRange(legends[2], 74, 110);
		// Normals at 84%, 64% and 54% expect 336, 256 and 216, again in bands that do not overlap.
		Assert.InRange(normals[0], 297, 360);
		Assert.InRange(normals[1], 237, 296);
		Assert.InRange(normals[2], 180, 236);
		Assert.Equal(122, PlayerPrefs.GetInt("GACHA", 0));
	}

	// ResultPanel: the ad bonus multiplies the earned gems by the shown rate and banks them once.
	[Fact]
	public void ResultBonusMultipliesTheEarnedGems() {
		Play.Boot();
		Play.StartGame();
		Play.Stage.SetEarnGem(7);
		Play.Die();
		Play.Tap("NoThanks");
		string screen = Play.Screen;
		int bonus = int.Parse(Regex.Match(screen, "BonusRate: X(\\d+)").Groups[1].Value);
		Assert.InRange(bonus, 2, 8);
		// With 7 earned gems a rate of X3, for example, shows + 21 and banks 250 + 21 = 271.
		Assert.Contains("BonusGems: + " + 7 * bonus, screen);
		Play.Tap("Bonus");
		Play.Tap("Yes");
		Play.Tap("ResultClose");
		Assert.Equal(250 + 7 * bonus, PlayerPrefs.GetInt("GEM", 0));
		Play.NoErrors();
	}

	// GachaResult: a draw that completes a ghost's parts shows NEW on the card and in the shop, with no refund.
	[Fact]
	public void GachaDrawCompletingAGhostShowsNewWithoutRefund() {
		Play.Boot();
		// Every ghost but index 0 is left one part short, so any draw among them completes its
		// ghost.
		foreach (GhostCell g in Play.App.m_buyItemArr) if (g.m_index != 0) g.m_buy = g.m_parts - 1;
		Play.Tap("TutorialClose");
		Play.Tap("Shop");
		Play.Tap("Gacha");
		Play.Tap("Yes");
		Play.Tap("Skip");
		GhostCell drawn = Play.App.m_gachaGhostCell;
		Assert.NotEqual(0, drawn.m_index);
		Assert.Equal(drawn.m_parts, drawn.m_buy);
		GachaResult card = Shop().m_gachaPanel.GetComponent<GachaPanel>().m_gachaResult.GetComponent<GachaResult>();
		Assert.True(card.m_newLabel.activeSelf);
		Assert.False(card.m_payBackText.gameObject.activeSelf);
		Assert.True(Shop().m_newLabel.activeSelf);
		Assert.Contains("GhostNew: NEW", Play.Screen);
		// Completing a ghost gives no cashback: 250 - 50 = 200.
		Assert.Equal(200, Play.App.GetGem());
		Play.NoErrors();
	}

	// Purchaser: approved purchases of the 3600 and 6000 packs add their own amounts.
	[Fact]
	public void ApprovedPacksAddTheirOwnGems() {
		ResetStore();
		Play.Boot();
		Play.Tap("TutorialClose");
		Play.Tap("Shop");
		try {
			UnityPurchasing.ApprovePurchasesForTest(true);
			// The second pack in drawing order adds 3600: 250 + 3600 = 3850; the third adds 6000:
			// 9850.
			Play.Tap("BuyGem", 2);
			Assert.Equal(3850, PlayerPrefs.GetInt("GEM", 0));
			Play.Tap("BuyGem", 3);
			Assert.Equal(9850, PlayerPrefs.GetInt("GEM", 0));
		} finally {
			UnityPurchasing.ApprovePurchasesForTest(false);
		}
		Play.NoErrors();
	}

	static GhostCell Ghost(int index) { return (GhostCell)Play.App.m_buyItemArr[index]; }
	static ShopPanel Shop() { return Play.Stage.m_shopPanel.GetComponent<ShopPanel>(); }
	/// <summary>
	/// The text is escaped so that brackets in log tags match literally.
	/// </summary>
	static int Count(string text) { return Regex.Matches(Play.Log.ToString(), Regex.Escape(text)).Count; }

	/// <summary>
	/// One title visit: into play, then out through the pause menu's Leave confirmation.
	/// </summary>
	static void Visit() {
		Play.Tap("Start");
		Play.Tap("Pause");
		Play.Tap("Leave");
		Play.Tap("Yes");
	}

	static void AssertSound(string icon, float volume) {
		Assert.Equal(icon, Play.Stage.m_SoundImage.sprite.name);
		Assert.Equal(icon, Play.Stage.m_SoundPause.sprite.name);
		AudioSource[] sources = Singleton<SoundManager>.Instance.gameObject.GetComponentsInChildren<AudioSource>();
		// Without at least one source, Assert.All would pass on nothing.
		Assert.NotEmpty(sources);
		Assert.All(sources, a => Assert.Equal(volume, a.volume));
	}

	/// <summary>
	/// Sets both static store fields of Purchaser to null through reflection, since they are not
	/// public.
	/// </summary>
	static void ResetStore() {
		foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" }) {
			typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}
}
