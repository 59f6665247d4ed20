using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PlayTests {
	static Stage S { get { return Play.Stage; } }
	static Player P { get { return Play.Stage.GetPlayer(); } }
	static int Score { get { return Play.App.GetScore(); } }
	static int Shown { get { return S.m_matrix.GetMatrixShowPointArr().Count; } }

	// Takes the destination item as the given kind by bringing it onto the player.
	static float Take(int kind) {
		float t = Time.time;
		Destination d = S.GetDestination();
		d.m_itemType = Play.App.GetItemType(kind);
		d.transform.localPosition = P.transform.localPosition;
		Play.Wait(0.1f);
		return t;
	}

	static void At(float t) {
		Assert.True(t > Time.time, "too late for " + t);
		Play.Wait(t - Time.time);
	}

	// The next enemy once it can be hit (appeared and its collider on).
	static Enermy Foe() {
		for (int i = 0; i < 100; i++, Play.Wait(0.1f)) {
			Enermy e = S.m_enermyArr.FirstOrDefault(x => x.m_effectAppear != null && x.GetComponent<CircleCollider2D>().enabled);
			if (e != null) return e;
		}
		Assert.Fail("no enemy");
		return null;
	}

	// Puts an enemy at a world position for one frame and returns the score it brought.
	static int Hit(System.Func<Vector3> position) {
		Enermy e = Foe();
		int before = Score;
		e.transform.position = position();
		StandIn.Frame();
		Assert.True(e == null || !S.m_enermyArr.Contains(e), "enemy not killed");
		return Score - before;
	}

	static bool Near(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }

	// A game starts on the 5x8 board with the player on a free point, the item apart, score 0.
	[Fact]
	public void StartShowsTheBoardThePlayerOnAPointAndTheItem() {
		Play.Boot();
		Play.StartGame();
		Assert.Equal(1, Play.App.GetState());
		Assert.Equal(40, S.m_matrix.m_matrixArr.Count);
		Assert.Equal(40, Shown);
		Assert.False(S.m_menuPanel.activeSelf);
		Vector3 pos = P.transform.localPosition;
		MatrixPoint at = S.m_matrix.m_matrixArr.Single(mp => Near(mp.transform.localPosition, pos));
		Assert.Equal(new[] { at.m_indexX, at.m_indexY }, new[] { P.m_indexX, P.m_indexY });
		Assert.True(at.GetIsInObject());
		Destination d = S.GetDestination();
		Assert.NotNull(d.m_itemType);
		Assert.Contains(S.m_matrix.m_matrixArr, mp => Near(mp.transform.localPosition, d.transform.localPosition) && mp != at);
		string screen = Play.Screen;
		Assert.Contains("Score: 0", screen);
		Assert.Contains("sound: bgm_play", screen);
		Assert.DoesNotContain("bgm_title", screen);
		Play.NoErrors();
	}

	// A swipe moves one point along a road (+1); toward the edge or a hidden point it does nothing.
	[Fact]
	public void SwipeMovesAlongRoadsOnly() {
		Play.Boot();
		Play.StartGame();
		Assert.Equal(new[] { 4, 1 }, new[] { P.m_indexX, P.m_indexY });
		Play.Swipe("left");
		Assert.Equal(new[] { 3, 1 }, new[] { P.m_indexX, P.m_indexY });
		Assert.Equal(S.m_matrix.GetMatrixRoadPoint(3, 1).transform.localPosition, P.transform.localPosition);
		Assert.Equal(1, Score);
		Play.Swipe("up");
		Assert.Equal(new[] { 3, 0 }, new[] { P.m_indexX, P.m_indexY });
		Play.Swipe("up");
		Assert.Equal(new[] { 3, 0 }, new[] { P.m_indexX, P.m_indexY });
		Assert.Equal(2, Score);
		S.m_matrix.GetMatrixRoadPoint(2, 0).SetIsShow(false);
		Play.Wait(3.5f);
		Play.Swipe("left");
		Assert.Equal(new[] { 3, 0 }, new[] { P.m_indexX, P.m_indexY });
		Assert.Equal(2, Score);
		Assert.True(P.gameObject.activeSelf);
		Play.NoErrors();
	}

	// Enemies come every 3 s up to the cap with an appear effect, move with trails, and kill on touch.
	[Fact]
	public void EnemiesAppearMoveWithTrailsAndKillThePlayer() {
		Play.Boot();
		Play.StartGame(true);
		Play.App.SetEnermyCount(1);
		Play.Wait(0.5f);
		Assert.Single(S.m_enermyArr);
		Enermy e = S.m_enermyArr[0];
		Assert.True(e.m_effectAppear.IsUse());
		Assert.False(e.GetComponent<CircleCollider2D>().enabled);
		Vector3 start = e.transform.localPosition;
		Play.Wait(2.5f);
		Assert.True(e.GetComponent<CircleCollider2D>().enabled);
		Assert.False(Near(start, e.transform.localPosition));
		Assert.NotEmpty(S.m_lineBoard.GetComponentsInChildren<DrawLine>());
		Play.Wait(0.5f);
		Assert.Equal(2, S.m_enermyArr.Count);
		Play.Wait(6f);
		Assert.Equal(2, S.m_enermyArr.Count);
		e.transform.localPosition = P.transform.localPosition;
		Play.Wait(0.1f);
		Assert.False(P.gameObject.activeSelf);
		Assert.True(S.m_effectDic[5][0].IsUse());
		Assert.False(S.m_continuePanel.activeSelf);
		Play.Wait(1f);
		Assert.Equal(2, Play.App.GetState());
		Assert.True(S.m_continuePanel.activeSelf);
		Assert.Contains("ContinueCost: 50", Play.Screen);
		Play.NoErrors();
	}

	// The item scores and gives its effect (gem: earned gems; gun: bullets until it ends), a new one appears.
	[Fact]
	public void TakingItemsScoresThemAndGivesTheirEffect() {
		Play.Boot();
		Play.StartGame();
		Destination first = S.GetDestination();
		Take(0);
		Assert.Equal(5, Score);
		Assert.Equal(1, Play.App.GetEarnGem());
		Assert.Contains("EarnGem: X 1", Play.Screen);
		Assert.NotSame(first, S.GetDestination());
		Play.Wait(0.5f);
		Assert.True(first == null);
		Take(4);
		Assert.Equal(8, Score);
		Assert.True(P.m_gunObject.activeSelf);
		Play.Wait(1f);
		GameObject board = GameObject.FindGameObjectWithTag("ITEM_BOARD");
		Assert.NotEmpty(board.GetComponentsInChildren<Bullet>());
		Play.Wait(4f);
		Assert.False(P.m_gunObject.activeSelf);
		Play.Wait(2.5f);
		Assert.Empty(board.GetComponentsInChildren<Bullet>());
		Play.NoErrors();
	}

	// Rule: each weapon gives its effect, a kill with it scores its item's points, and it ends after its duration.
	[Fact]
	public void WeaponsKillForTheirPointsAndEndAfterTheirDuration() {
		Play.Boot();
		Play.StartGame(true);
		Play.App.SetEnermyCount(0);
		Vector3 p = P.transform.position;
		float t = Take(5);
		Assert.True(P.m_sawObject.activeSelf);
		Assert.Equal(1, Hit(() => p + new Vector3(0.7f, 0, 0)));
		Assert.True(P.gameObject.activeSelf);
		At(t + 4.9f);
		Assert.True(P.m_sawObject.activeSelf);
		At(t + 5.2f);
		Assert.False(P.m_sawObject.activeSelf);
		t = Take(1);
		At(t + 0.4f);
		Assert.Equal(2, Hit(() => p + new Vector3(0, 3f, 0)));
		At(t + 3.5f);
		Assert.True(P.m_laser_pPObject.activeSelf);
		At(t + 3.8f);
		Assert.False(P.m_laser_pPObject.activeSelf);
		t = Take(3);
		At(t + 0.4f);
		Assert.True(P.m_laser_pPObject.activeSelf && P.m_laser_lObject.activeSelf);
		Assert.Equal(2, Hit(() => p + new Vector3(3f, 0, 0)));
		At(t + 3.8f);
		Assert.False(P.m_laser_pPObject.activeSelf || P.m_laser_lObject.activeSelf);
		t = Take(4);
		At(t + 0.5f);
		Assert.Equal(1, Hit(() => new Vector3(Object.FindObjectsOfType(typeof(Bullet)).Cast<Bullet>().Where(x => x.transform.position.x < p.x).Max(x => x.transform.position.x), p.y, 0)));
		t = Take(6);
		Bomb bomb = Assert.Single(S.m_itemBombArr);
		At(t + 3.9f);
		Assert.False(bomb.m_expCollider.activeSelf);
		At(t + 4.2f);
		Assert.True(bomb.m_expCollider.activeSelf);
		Assert.Equal(3, Hit(() => bomb.transform.position));
		At(t + 5.5f);
		Assert.Empty(S.m_itemBombArr);
		t = Take(7);
		Assert.Equal(3, S.m_itemGroundArr.Count);
		At(t + 1f);
		Mine mine = S.m_itemGroundArr.First(m => !Near(m.transform.localPosition, P.transform.localPosition));
		Assert.Equal(3, Hit(() => mine.transform.position));
		Play.Wait(0.6f);
		Assert.Equal(2, S.m_itemGroundArr.Count);
		Assert.True(mine == null);
		Assert.True(P.gameObject.activeSelf);
		Play.NoErrors();
	}

	// A coin appears every 5 s in play and scores 10 when taken.
	[Fact]
	public void CoinsAppearEveryFiveSecondsAndScoreTen() {
		Play.Boot();
		Play.StartGame();
		Play.Wait(4.5f);
		Assert.Empty(S.m_coinArr);
		Play.Wait(0.5f);
		Coin c = Assert.Single(S.m_coinArr);
		Play.Wait(5f);
		Assert.Equal(2, S.m_coinArr.Count);
		c.transform.localPosition = P.transform.localPosition;
		Play.Wait(0.5f);
		Assert.Equal(10, Score);
		Assert.Contains("Score: 10", Play.Screen);
		Assert.Single(S.m_coinArr);
		Assert.True(c == null);
		Play.NoErrors();
	}

	// Rule: past COIN_DUR coins the oldest one goes.
	[Fact]
	public void MakeCoinPastTheCapDeletesTheOldest() {
		Play.Boot();
		Play.StartGame();
		for (int i = 0; i < AppData.COIN_DUR; i++) S.MakeCoin();
		Coin oldest = S.m_coinArr[0];
		S.MakeCoin();
		Play.Wait(0.5f);
		Assert.Equal(AppData.COIN_DUR, S.m_coinArr.Count);
		Assert.True(oldest == null);
		Assert.Equal(0, Score);
		Play.NoErrors();
	}

	// From score 450 a point flashes with electric lines, then hides and kills the player on it.
	[Fact]
	public void MapChangeHidesAFlashingPointAndHitsThePlayerOnIt() {
		Play.Boot();
		Play.StartGame();
		Play.App.SetScore(450);
		Play.Wait(14.5f);
		Assert.Empty(S.m_elctricLineBoard.GetComponentsInChildren<ElectricLine>());
		Play.Wait(1f);
		ElectricLine[] lines = S.m_elctricLineBoard.GetComponentsInChildren<ElectricLine>();
		Assert.NotEmpty(lines);
		MatrixPoint point = S.m_matrix.m_matrixArr.Single(mp => Near(mp.transform.localPosition, lines[0].m_p1Obj.transform.localPosition));
		Assert.True(point.GetIsShow());
		P.transform.localPosition = point.transform.localPosition;
		Play.Wait(3f);
		Assert.False(point.GetIsShow());
		Assert.False(point.gameObject.activeSelf);
		Assert.Null(S.m_matrix.GetMatrixRoadPoint(point.m_indexX, point.m_indexY));
		Assert.Empty(S.m_elctricLineBoard.GetComponentsInChildren<ElectricLine>());
		Assert.False(P.gameObject.activeSelf);
		Play.Wait(1.2f);
		Assert.True(S.m_continuePanel.activeSelf);
		Play.NoErrors();
	}

	// Rule: with fewer than MAP_CHANGE_BLOCK points shown, the map change shows a hidden one again.
	[Fact]
	public void MapChangeShowsAHiddenPointWhenFewAreShown() {
		Play.Boot();
		Play.StartGame();
		for (int x = 0; x < 5; x++) S.m_matrix.GetMatrixRoadPoint(x, 7).SetIsShow(false);
		S.m_matrix.GetMatrixRoadPoint(0, 6).SetIsShow(false);
		Play.Wait(4f);
		int shown = Shown;
		Assert.True(shown < AppData.MAP_CHANGE_BLOCK);
		Play.App.SetScore(AppData.MAP_CHANGE_SCORE);
		Play.Wait(12f);
		Assert.Equal(shown + 1, Shown);
		Assert.True(P.gameObject.activeSelf);
		Play.NoErrors();
	}

	// After a death, continue for 50 gems with a saw; a second death goes to the results.
	[Fact]
	public void GemContinueBringsThePlayerBackOnceThenResults() {
		Play.Boot();
		Play.StartGame();
		Play.Die();
		Assert.Contains("ContinueGems: 250 + 0", Play.Screen);
		Play.Tap("GemContinue");
		Play.Tap("Yes");
		Assert.Equal(200, Play.App.GetGem());
		Assert.Equal(200, PlayerPrefs.GetInt("GEM"));
		Assert.Equal(1, Play.App.GetState());
		Assert.False(S.m_continuePanel.activeSelf);
		Assert.True(P.gameObject.activeSelf);
		Assert.True(P.m_sawObject.activeSelf);
		Assert.Contains("[Analytics] retention R_Gem_Continue", Play.Log.ToString());
		Play.Die();
		Assert.Equal(5, Play.App.GetState());
		Assert.False(S.m_continuePanel.activeSelf);
		Assert.True(S.m_resultPanel.activeSelf);
		Play.NoErrors();
	}

	// Rule: short of gems the continue offers the shop; declining gives the results; an ad also continues.
	[Fact]
	public void ContinueOffersTheShopWhenShortTheAdOrTheResults() {
		Play.Boot();
		Play.StartGame();
		S.SetGem(-210);
		Play.Die();
		Play.Tap("GemContinue");
		Assert.Contains("PopupTitle: CONFIRM", Play.Screen);
		Play.Tap("Yes");
		Assert.True(S.m_shopPanel.activeSelf);
		Assert.Equal(40, Play.App.GetGem());
		Play.Tap("ShopClose");
		Play.Tap("NoThanks");
		Assert.Equal(5, Play.App.GetState());
		Assert.True(S.m_resultPanel.activeSelf);
		Play.Tap("ResultClose");
		Play.StartGame();
		Play.Die();
		Play.Tap("AdContinue");
		Play.Tap("Yes");
		Assert.Contains("[Ads] rewardedVideo ad played to the end", Play.Log.ToString());
		Assert.Equal(1, Play.App.GetState());
		Assert.True(P.gameObject.activeSelf && P.m_sawObject.activeSelf);
		Assert.Equal(40, Play.App.GetGem());
		Play.NoErrors();
	}

	// The results show and save the best score, the ad bonus (a skipped ad gives none) multiplies the earned gems, closing banks them.
	[Fact]
	public void ResultsSaveTheBestScoreAndTheBonusMultipliesEarnedGems() {
		Play.Boot();
		Play.StartGame();
		Play.App.SetScore(123);
		S.SetEarnGem(4);
		Play.Die();
		Play.Tap("NoThanks");
		string screen = Play.Screen;
		Assert.Contains("ResultScore: 123", screen);
		Assert.Contains("ResultBest: 123", screen);
		Assert.Contains("ResultGems: 250 + 4", screen);
		Assert.Equal(123, PlayerPrefs.GetInt("MAXSCORE"));
		Assert.Contains("[Leaderboard] score 123 reported", Play.Log.ToString());
		int rate = int.Parse(S.m_resultPanel.GetComponent<ResultPanel>().m_resultBallonText.text.Substring(1));
		Assert.InRange(rate, 2, AppData.ADS_BONUS_MAX - 1);
		Assert.Contains("BonusGems: + " + 4 * rate, screen);
		GameObject bonus = S.m_resultPanel.GetComponent<ResultPanel>().m_resultBallonBtn;
		try {
			Advertisement.SkipAdsForTest(true);
			Play.Tap("Bonus");
			Play.Tap("Yes");
		} finally {
			Advertisement.SkipAdsForTest(false);
		}
		Assert.True(bonus.activeSelf);
		Assert.Equal(250, PlayerPrefs.GetInt("GEM"));
		Play.Tap("Bonus");
		Play.Tap("Yes");
		Assert.False(bonus.activeSelf);
		Assert.Equal(250 + 4 * rate, PlayerPrefs.GetInt("GEM"));
		Play.Tap("ResultClose");
		Assert.Equal(0, Play.App.GetState());
		screen = Play.Screen;
		Assert.Contains("BestScore: 123", screen);
		Assert.Contains("GemSum: X " + (250 + 4 * rate), screen);
		Assert.Equal(250 + 4 * rate, PlayerPrefs.GetInt("GEM"));
		Play.NoErrors();
	}

	// Rule: game over banks the earned gems, clears the game's objects and rebuilds the matrix; the next death offers the continue.
	[Fact]
	public void GameOverBanksGemsAndResetsTheGame() {
		Play.Boot();
		Play.StartGame(true);
		Play.Wait(5f);
		S.SetEarnGem(7);
		Take(7);
		S.m_matrix.GetMatrixRoadPoint(0, 7).SetIsShow(false);
		Assert.NotEmpty(S.m_enermyArr);
		Assert.NotEmpty(S.m_coinArr);
		Assert.NotEmpty(S.m_itemGroundArr);
		Assert.NotEmpty(S.m_elctricLineBoard.GetComponentsInChildren<ElectricLine>());
		MatrixPoint old = S.m_matrix.m_matrixArr[0];
		Destination des = S.GetDestination();
		Play.Die();
		Play.Tap("NoThanks");
		Play.Tap("ResultClose");
		Assert.Equal(0, Play.App.GetState());
		Assert.Equal(257, Play.App.GetGem());
		Assert.Equal(257, PlayerPrefs.GetInt("GEM"));
		Assert.Equal(0, Play.App.GetEarnGem());
		Assert.Equal(0, Score);
		Assert.Contains("Score: 0", Play.Screen);
		Assert.Empty(S.m_enermyArr);
		Assert.Empty(S.m_coinArr);
		Assert.Empty(S.m_itemGroundArr);
		Assert.True(des == null && old == null && S.GetPlayer() == null);
		Assert.Empty(S.m_elctricLineBoard.GetComponentsInChildren<ElectricLine>());
		Assert.Equal(40, S.m_matrix.m_matrixArr.Count);
		Play.Wait(0.1f);
		Assert.Equal(40, Shown);
		Play.App.SetEnermyCount(-1);
		Play.Tap("Start");
		Play.Die();
		Assert.Equal(2, Play.App.GetState());
		Assert.True(S.m_continuePanel.activeSelf);
		Play.NoErrors();
	}

	// Pause stops time, resume and the back key; leaving from pause returns to the title without the earned gems.
	// The confirmation covers the pause panel, and the title covers the HUD's Pause.
	[Fact]
	public void PauseResumeBackKeyAndLeavingLosesEarnedGems() {
		Play.Boot();
		Play.StartGame();
		S.SetEarnGem(5);
		Play.Tap("Pause");
		Assert.True(S.m_pausePanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		float t = Time.time;
		Play.Wait(1f);
		Assert.Equal(t, Time.time);
		Play.Tap("Resume");
		Assert.False(S.m_pausePanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, Play.App.GetState());
		UnityPlayer.Back();
		Assert.Equal(4, Play.App.GetState());
		Assert.True(S.m_pausePanel.activeSelf);
		Play.Tap("Leave");
		Assert.False(UnityPlayer.Tap("Resume"));
		Play.Tap("Yes");
		Assert.False(UnityPlayer.Tap("Pause"));
		Assert.Equal(0, Play.App.GetState());
		Assert.True(S.m_menuPanel.activeSelf);
		Assert.False(S.m_pausePanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("GemSum: X 250", Play.Screen);
		Assert.Equal(250, PlayerPrefs.GetInt("GEM"));
		Assert.Equal(0, Play.App.GetEarnGem());
		Play.NoErrors();
	}
}
