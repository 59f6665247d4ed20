// Stand-in for the game's two scene files, "Intro" and "GameMain": builds their objects, wires
// every serialized field and the buttons' OnClick handlers as the scenes would.
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes on request. Each builder creates its objects fresh and wires fields and
/// OnClick handlers straight to the components it creates.
/// </summary>
static class Scenes {
	/// <summary>
	/// These names must match what is loaded; UnityPlayer.Launch asks for Intro.
	/// </summary>
	public static void Register() {
		StandIn.RegisterScene("Intro", Intro);
		StandIn.RegisterScene("GameMain", GameMain);
	}

	/// <summary>
	/// Intro has no canvas tagged CANVAS_MAIN, so UnityPlayer prints only the level name and finds
	/// no buttons to tap while it shows. The logo sprites are Korean at index 0 and English at 1.
	/// </summary>
	static void Intro() {
		GameObject canvas = Build.Ui("Canvas");
		GameObject go = Build.Ui("Logo", canvas.transform);
		go.AddComponent<Image>();
		Logo logo = go.AddComponent<Logo>();
		logo.m_logoArr = new Sprite[] { Build.Art("logo_ko"), Build.Art("logo_en") };
		logo.m_ToDoText = Build.Label("ToDo", go.transform);
		logo.m_particle = go.AddComponent<ParticleSystem>();
	}

	static void GameMain() {
		// Orthographic size 5 shows 10 world units of height, which is 5.625 units wide on the 720
		// by 1280 screen. AdMobManager rides on the camera and requests an interstitial in its
		// Start.
		GameObject cam = Build.Go("Main Camera", null, "MainCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>().orthographicSize = 5;
		cam.AddComponent<AdMobManager>();

		GameObject stageObj = Build.Go("Stage");
		// The Stage object also carries Purchaser, GooglePlayLogin and GeneralSharing. Its prefab
		// fields come from Prefabs, which must already be registered.
		Stage stage = stageObj.AddComponent<Stage>();
		stageObj.AddComponent<Purchaser>().m_stage = stage;
		stage.m_GooglePlayLogin = stageObj.AddComponent<GooglePlayLogin>();
		stage.m_gameShare = stageObj.AddComponent<GeneralSharing>();
		stage.m_playerPrefab = Prefabs.Player;
		stage.m_EnermyPrefab = Prefabs.Enermy;
		stage.m_destinationPrefab = Prefabs.Destination;
		stage.m_coinPrefab = Prefabs.Coin;
		stage.m_effectPrefab = Prefabs.Effect;
		stage.m_enermyAppear = new GameObject[0];

		// Matrix and Stage point at each other, and UnityPlayer's board drawing reads
		// stage.m_matrix.m_matrixArr.
		Matrix matrix = Build.Go("Matrix", stageObj.transform).AddComponent<Matrix>();
		matrix.m_matrixPointPrefab = Prefabs.MatrixPoint;
		matrix.m_elPrefab = Prefabs.ElectricLine;
		matrix.m_stage = stage;
		stage.m_matrix = matrix;
		// The stage's boards are its children, except ItemBoard, which stands at the top level
		// with its own tag. The trail count printed during play is LineBoard's child count.
		stage.m_lineBoard = Build.Go("LineBoard", stageObj.transform);
		stage.m_elctricLineBoard = Build.Go("ElectricLineBoard", stageObj.transform);
		stage.m_mineBoard = Build.Go("MineBoard", stageObj.transform);
		stage.m_exploerBoard = Build.Go("ExploerBoard", stageObj.transform);
		stage.m_effectBoard = Build.Go("EffectBoard", stageObj.transform);
		stage.m_itemBoard = Build.Go("ItemBoard", null, "ITEM_BOARD");

		GameObject bg = Build.Go("Background", stageObj.transform);
		// Three position markers sit at local (-1,-1), (0,0) and (1,1), from i - 1 for i = 0 to 2.
		// Four bg_line sprites named 0 to 3 with BgLine follow.
		Rolling rolling = bg.AddComponent<Rolling>();
		rolling.m_rotateImg = Build.Go("RotateImg", bg.transform).transform;
		rolling.m_rotateImg.gameObject.AddComponent<SpriteRenderer>();
		rolling.m_positionArr = new Transform[3];
		for (int i = 0; i < 3; i++) {
			rolling.m_positionArr[i] = Build.Go("Position" + i, bg.transform).transform;
			rolling.m_positionArr[i].localPosition = new Vector3(i - 1, i - 1, 0);
		}
		for (int i = 0; i < 4; i++) {
			Build.Sprite(Build.Go(i.ToString(), bg.transform), "bg_line").gameObject.AddComponent<BgLine>();
		}

		// Tagged CANVAS_MAIN because UnityPlayer finds it by that tag. Children are added in
		// drawing order, and Reachable restarts its button list at each active Cover, so a later
		// active panel hides every earlier button. At start the active TutorialPanel leaves only
		// TutorialClose and TutorialNever, since Thank and Exit start inactive.
		GameObject canvas = Build.Ui("Canvas", null, "CANVAS_MAIN");
		stage.m_canvas = canvas;
		Transform c = canvas.transform;
		Sprite soundOff = Build.Art("btn_sound_off"), soundOn = Build.Art("btn_sound_on");
		// The sound sprites are in order off then on, at indexes 0 and 1.
		stage.m_soundOnOffArr = new Sprite[] { soundOff, soundOn };

		GameObject hud = Build.Ui("HUD", c);
		stage.m_score = Build.Label("Score", hud.transform, "0");
		stage.m_gem = Build.Label("EarnGem", hud.transform, "X 0");
		// Pause is reachable only while no active panel follows the HUD, and MenuPanel is active
		// from the start.
		Build.Btn("Pause", hud.transform, () => stage.SetPausePanel(true));
		// Swipe commands find this TouchController and send it a pointer down and a pointer up.
		Build.Ui("TouchController", hud.transform).AddComponent<TouchController>().m_stage = stage;

		GameObject menu = Build.Panel("MenuPanel", c);
		stage.m_menuPanel = menu;
		stage.m_verText = Build.Label("Version", menu.transform);
		stage.m_bestScore = Build.Label("BestScore", menu.transform, "0");
		stage.m_gemSum = Build.Label("GemSum", menu.transform, "X 0");
		// Start calls MakePlayer. The same OpenShop handler serves Shop here and ShopClose inside
		// the shop.
		Build.Btn("Start", menu.transform, stage.MakePlayer);
		Build.Btn("Shop", menu.transform, stage.OpenShop);
		// Both Sound buttons, here and on the pause panel, call SetSound, and their images are
		// kept in separate fields.
		stage.m_SoundImage = Build.Btn("Sound", menu.transform, stage.SetSound).GetComponent<Image>();
		Build.Btn("Ranking", menu.transform, stage.ShowLeaderBoard);
		Build.Btn("Facebook", menu.transform, stage.OpenFeed);
		Build.Btn("Share", menu.transform, stage.OpenDownLink);
		stage.m_nodadBtn = Build.Btn("NoAds", menu.transform, stage.OpenNoAd);
		// Restore goes through BuyGem with the product name Restore.
		Build.Btn("Restore", menu.transform, () => stage.BuyGem("Restore"));

		GameObject pause = Build.Panel("PausePanel", c, null, false);
		stage.m_pausePanel = pause;
		Build.Btn("Resume", pause.transform, stage.PauseContinue);
		Build.Btn("Leave", pause.transform, stage.GameExit);
		stage.m_SoundPause = Build.Btn("Sound", pause.transform, stage.SetSound).GetComponent<Image>();

		// Continue, result, shop, tutorial, thank and exit panels follow in this order, so when
		// two are active the later one takes the taps.
		GameObject cont = Build.Panel("ContinuePanel", c, null, false);
		stage.m_continuePanel = cont;
		ContinuePanel cp = cont.AddComponent<ContinuePanel>();
		cp.m_continueScoreText = Build.Label("ContinueScore", cont.transform);
		cp.m_continueScoreGemText = Build.Label("ContinueGems", cont.transform);
		cp.m_coin = Build.Label("ContinueCost", cont.transform);
		Build.Btn("GemContinue", cont.transform, stage.GemContinue);
		Build.Btn("AdContinue", cont.transform, stage.AdContinue);
		Build.Btn("NoThanks", cont.transform, stage.ContinueClose);

		GameObject result = Build.Panel("ResultPanel", c, null, false);
		stage.m_resultPanel = result;
		ResultPanel rp = result.AddComponent<ResultPanel>();
		rp.m_stage = stage;
		rp.m_resultScoreText = Build.Label("ResultScore", result.transform);
		rp.m_resultBestSCoreText = Build.Label("ResultBest", result.transform);
		rp.m_resultEarnGemText = Build.Label("ResultGems", result.transform);
		rp.m_resultBallonBtn = Build.Btn("Bonus", result.transform, rp.SeeAds);
		// BonusRate and BonusGems are children of the Bonus button and show only while it is
		// active.
		rp.m_resultBallonText = Build.Label("BonusRate", rp.m_resultBallonBtn.transform);
		rp.m_resultBonusSumText = Build.Label("BonusGems", rp.m_resultBallonBtn.transform);
		Build.Btn("ResultClose", result.transform, stage.CloseResult);

		Shop(stage, c);

		GameObject tutorial = Build.Panel("TutorialPanel", c);
		stage.m_tuturialPanel = tutorial;
		Build.Label("TutorialText", tutorial.transform, "Swipe to move from point to point. Take items, avoid the enemies.");
		// Close passes false and Never passes true to CloseTuturial.
		Build.Btn("TutorialClose", tutorial.transform, () => stage.CloseTuturial(false));
		Build.Btn("TutorialNever", tutorial.transform, () => stage.CloseTuturial(true));

		GameObject thank = Build.Panel("ThankPopup", c, null, false);
		stage.m_thankPupupPanel = thank;
		ThankPopup tp = thank.AddComponent<ThankPopup>();
		// These labels start with fixed Korean text, whatever language was chosen at launch.
		tp.m_titleText = Build.Label("ThankTitle", thank.transform, "감사합니다");
		tp.m_messageText = Build.Label("ThankMessage", thank.transform, "게임이 마음에 드셨나요? 별점으로 응원해 주세요.");
		tp.m_laterText = Build.Label("ThankLater", thank.transform, "나중에");
		tp.m_okText = Build.Label("ThankOk", thank.transform, "예");
		tp.m_noText = Build.Label("ThankNo", thank.transform, "아니오");
		Build.Btn("Rate", thank.transform, tp.GoAppRate);
		Build.Btn("Later", thank.transform, tp.Later);
		Build.Btn("NoRate", thank.transform, tp.NoRate);

		GameObject exit = Build.Panel("ExitPop", c, null, false);
		ExitPop ep = exit.AddComponent<ExitPop>();
		// Stage keeps the ExitPop component, not its GameObject.
		stage.m_exitPop = ep;
		ep.m_message = Build.Label("ExitMessage", exit.transform);
		Build.Btn("ExitYes", exit.transform, ep.Exit);
		Build.Btn("ExitNo", exit.transform, ep.Close);
	}

	static void Shop(Stage stage, Transform c) {
		// The shop starts inactive and sits after ResultPanel and before TutorialPanel in drawing
		// order.
		GameObject shop = Build.Panel("ShopPanel", c, null, false);
		stage.m_shopPanel = shop;
		ShopPanel sp = shop.AddComponent<ShopPanel>();
		sp.m_stage = stage;
		// ShopPanel receives the two cell prefabs and the boards to fill, and TopGemBoard lays its
		// cells out in a row.
		sp.m_gemCellPrefab = Prefabs.TopGemCell;
		sp.m_ghostCellPrefab = Prefabs.GhostBuyCell;
		sp.m_topGemBoard = Build.Ui("TopGemBoard", shop.transform);
		sp.m_gemLayout = sp.m_topGemBoard.AddComponent<HorizontalLayoutGroup>();
		sp.m_ghostBoard = Build.Ui("GhostBoard", shop.transform);
		sp.m_newLabel = Build.Label("NewLabel", shop.transform, "NEW").gameObject;
		sp.m_gemCount = Build.Label("ShopGems", shop.transform);
		Build.Btn("ShopClose", shop.transform, stage.OpenShop);
		// The Gacha button also carries a GachaCell whose cost label is the button's child.
		GameObject gachaCell = Build.Btn("Gacha", shop.transform, sp.DoGacha);
		gachaCell.AddComponent<GachaCell>().m_gemCostText = Build.Label("GachaCost", gachaCell.transform);

		// GachaPanel is a panel nested in the shop after its buttons, so while active it hides
		// ShopClose and Gacha. Skip, the circle effect and the result card all start inactive.
		GameObject gacha = Build.Panel("GachaPanel", shop.transform, null, false);
		sp.m_gachaPanel = gacha;
		GachaPanel gp = gacha.AddComponent<GachaPanel>();
		gp.m_gachaEffect = Build.Btn("Skip", gacha.transform, gp.StopGachaEffect, false);
		gp.m_gachaParticleCircleEffect = Build.Ui("CircleEffect", gacha.transform, null, false);
		GameObject card = Build.Ui("GachaResult", gacha.transform, null, false);
		gp.m_gachaResult = card;
		GachaResult gr = card.AddComponent<GachaResult>();
		gr.m_newLabel = Build.Label("ResultNew", card.transform, "NEW").gameObject;
		gr.m_pImage = Build.Img("GhostImage", card.transform);
		gr.m_typeText = Build.Label("ResultType", card.transform);
		gr.m_nameText = Build.Label("ResultName", card.transform);
		gr.m_buyText = Build.Label("ResultParts", card.transform);
		gr.m_payBackText = Build.Label("ResultPayBack", card.transform);
		gr.m_gemText = Build.Label("ResultGemTotal", card.transform);
		gr.m_gachaParticleExplosionEffect = Build.Ui("ExplosionEffect", card.transform);
		// GachaClose lives on the result card and calls the shop's CloseGachaPanel.
		Build.Btn("GachaClose", card.transform, sp.CloseGachaPanel);
	}
}
