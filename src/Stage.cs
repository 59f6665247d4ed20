/*
 * Runs the main game screen, acting as a state machine whose state number is stored in AppData.
 * SetState shows or hides the menu, pause, continue and result panels, switches the music and sets
 * Time.timeScale. MakePlayer begins a run and starts the enemy, map-change and coin coroutines;
 * these act only while the state is 1. GameObjectReset stops them and deletes everything spawned.
 * The continue flow (video ad or gems) swaps in a new player without stopping the run, and this is
 * allowed once per run. Facebook, Unity Ads, IgaWorks, the leaderboard, sharing and purchasing are
 * reached from button handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Advertisements;

using Facebook.Unity;
using CompleteProject;

public class Stage : MonoBehaviour {
  // 버전
  public UnityEngine.UI.Text m_verText;

  // 플레이어
  public GameObject m_playerPrefab;
  /// <summary>
  /// The live player for the current run. A continue deletes it and MakePlayer creates a new one.
  /// SetScore reads its bonus field, so it must be set whenever a score is added.
  /// </summary>
  private Player m_player;

  // 적
  public GameObject m_EnermyPrefab;
  /// <summary>
  /// Spawned enemies in creation order. MakeEnermy passes the current count as each new enemy's
  /// index. EnermyArrClear deletes every entry and empties the list.
  /// </summary>
  public List<Enermy> m_enermyArr = new List<Enermy>();

  // 적생성 최리
  private Coroutine m_enermyMakeCoroutine;

  // 지면 맵 변경
  private Coroutine m_mapChangeCoroutine;

  // 지면 아이템
  private Coroutine m_coinCoroutine;
  public GameObject m_destinationPrefab;
  private Destination m_destination;
  public List<Mine> m_itemGroundArr = new List<Mine>();
  public List<Bomb> m_itemBombArr = new List<Bomb>();
  public GameObject m_coinPrefab;
  public List<Coin> m_coinArr = new List<Coin>();

  // 이펙트
  public Dictionary<int, List<ParticleEffect>> m_effectDic = new Dictionary<int, List<ParticleEffect>>();

  // 광고
  private ShowOptions m_showOpt = new ShowOptions();

  // 맵
  public Matrix m_matrix;

  // 패널
  public GameObject m_menuPanel;
  public GameObject m_pausePanel;
  public GameObject m_continuePanel;
  public GameObject m_resultPanel;
  public GameObject m_shopPanel;
  public GameObject m_tuturialPanel;
  public GameObject m_thankPupupPanel;

  // 게임 종료
  public ExitPop m_exitPop;

  // 놀이판
  public GameObject m_lineBoard;
  public GameObject m_elctricLineBoard;
  public GameObject m_itemBoard;
  public GameObject m_mineBoard;
  public GameObject m_exploerBoard;

  // 적 등장
  public GameObject[] m_enermyAppear;

  // 이펙트
  public GameObject m_effectPrefab;
  public GameObject m_effectBoard;

  // 앱데이터
  private AppData m_appData;

  // 텍스트
  public UnityEngine.UI.Text m_bestScore;
  public UnityEngine.UI.Text m_score;
  public UnityEngine.UI.Text m_gem;
  public UnityEngine.UI.Text m_gemSum;

  // 사운드
  public UnityEngine.UI.Image m_SoundImage;
  public UnityEngine.UI.Image m_SoundPause;
  public Sprite[] m_soundOnOffArr;

  // 캔버스
  public GameObject m_canvas;

  // 랭킹
  public GooglePlayLogin m_GooglePlayLogin;

  // 정보 공유
  public GeneralSharing m_gameShare;

  // 광고 제거 on off
  public GameObject m_nodadBtn;

  /// <summary>
  /// Set on the first Update so the title state (0) is entered once, after Awake and Start have
  /// run.
  /// </summary>
  private bool m_firstStart;


	/// <summary>
	/// Sets up the SDKs and AppData, hooks the ad callback, moves this transform by minus half the
	/// root width and plus half the root height (a 720×1280 root gives (-360, 640, 0)), and fills
	/// the effect pools before any run can ask for them.
	/// </summary>
	void Awake () {
    SetFaceBook ();

    IgaWorks ();

    m_appData = Singleton<AppData>.Instance;

    if (Application.platform == RuntimePlatform.Android) {
      Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
    }

    // 광고
    m_showOpt.resultCallback = OnAdsShowResultCallBack;

    // 정보 최기화
    this.transform.localPosition = new Vector3 (-m_appData.GetRootWidth () * .5f, m_appData.GetRootHeight () * .5f, 0);

    // 이펙트 생성
    this.MakeEffect ();
	}

  // faecbook 설정
  private void SetFaceBook () {
    // If Facebook is not yet initialized, activation is left to the SetInit callback. Otherwise
    // the app is activated at once.
    if (!FB.IsInitialized) {
      FB.Init (SetInit, OnHideUnity);
    } else {
      FB.ActivateApp ();
    }
  }

  // init 호출
  private void SetInit () {
    if (FB.IsInitialized) {
      FB.ActivateApp ();
    }
  }

  // 포에그라운드
  private void OnHideUnity(bool isGameShown) {
    // While Facebook UI hides the game, time is frozen at scale 0, and it returns to 1 when the
    // game is shown again.
    if (!isGameShown) {
      Time.timeScale = 0;
    } else {
      Time.timeScale = 1;
    }
  }

  // 아이가워크스
  private void IgaWorks () {
    Debug.Log ("Current Unity version is UNITY_5_3_OR_NEWER");
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession ();
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("F_Title");
  }

  private void mOnClosedOfferwallPage() {}

	void ShowAllPopUp()	{
		// Get PopUp Resource
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.requestPopupResource();	// This method should call first. 
		// Show PopUp
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp("brireza");	// Please enter the defined "TAG".
		// Show Campaign
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.initialize();
	}

	/**
	 * 응답받은 리워드 정보
	 */	
	void mOnGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey) {}

	/**
	 * 리워드 지급 완료 후 - 성공시 isSuccess = true, 실패시 isSuccess = false
	 */
	void mOnDidGiveRewardItemRequestResult(bool isSuccess, string rewardkey) {}

  // 사망
  private void MakeEffect () {
    // Builds three effect pools in m_effectDic. Key 0 holds one appear effect per enemy type,
    // indexed by type. Key 5 holds several death effects that are reused. Key 4 holds a single
    // bomb effect.
    List<ParticleEffect> enermyDeath = new List<ParticleEffect> ();
    for (int i = 0; i < AppData.ENERMY_TYPE_COUNT; i++) {
      GameObject effect = Instantiate (m_effectPrefab);
      effect.transform.SetParent (m_effectBoard.transform, false);
      ParticleEffect particleEffect = effect.GetComponent<ParticleEffect> ();
      particleEffect.SetData (i);
      enermyDeath.Add (particleEffect);
    }
    // GetAppearEffect indexes this list by enemy type, so type must be in 0 ..
    // ENERMY_TYPE_COUNT-1.
    m_effectDic.Add (0, enermyDeath);

    // 낱개
    List<ParticleEffect> myDeath = new List<ParticleEffect> ();
    // The bound uses <=, so the pool holds ENERMY_TYPE_COUNT + 2 death effects; with 4 enemy types
    // that is 6.
    for (int i = 0; i <= AppData.ENERMY_TYPE_COUNT+1; i++) {
      GameObject effect = Instantiate (m_effectPrefab);
      effect.transform.SetParent (m_effectBoard.transform, false);
      ParticleEffect particleEffect = effect.GetComponent<ParticleEffect> ();
      particleEffect.SetData (5);
      myDeath.Add (particleEffect);
    }
    m_effectDic.Add (5, myDeath);

    // 폭탄
    List<ParticleEffect> bomb = new List<ParticleEffect> ();
    GameObject bombeffect = Instantiate (m_effectPrefab);
    bombeffect.transform.SetParent (m_effectBoard.transform, false);
    ParticleEffect bombeffectCompo = bombeffect.GetComponent<ParticleEffect> ();
    bombeffectCompo.SetData (4);
    bomb.Add (bombeffectCompo);
    // There is only one bomb effect, so every caller of GetBombEffect gets the same instance.
    m_effectDic.Add (4, bomb);
  }

  /// <summary>
  /// Stops every pooled effect in all three keys so that nothing keeps playing into the next run.
  /// It expects keys 0, 4 and 5 to exist, which MakeEffect guarantees.
  /// </summary>
  private void ResetEffect () {
    // 푀
    List<ParticleEffect> enermyDeath = m_effectDic [0];
    for (int i = 0; i < enermyDeath.Count; i++) {
      ParticleEffect particleEffect = enermyDeath [i];
      particleEffect.Stop ();
    }

    // 폭탄
    List<ParticleEffect> bomb = m_effectDic [4];
    ParticleEffect bombeffect = bomb [0];
    bombeffect.Stop ();

    // 낱개
    List<ParticleEffect> myDeath = m_effectDic [5];
    for (int i = 0; i < myDeath.Count; i++) {
      ParticleEffect particleEffect = myDeath [i];
      particleEffect.Stop ();
    }
  }

  // 사망 이펙트 얻기
  public ParticleEffect GetDeathEffect () {
    // Returns the first death effect that reports it is not in use. If all of them are busy it
    // returns null, so callers must handle null.
    List<ParticleEffect> myDeath = m_effectDic [5];
    ParticleEffect particleEffect = null;
    for (int i = 0; i < myDeath.Count; i++) {
      ParticleEffect particle = myDeath [i];
      if (!particle.IsUse ()) {
        particleEffect = particle;
        break;
      }
    }
    return particleEffect;
  }

  // 등장 이펙트 얻기
  public ParticleEffect GetAppearEffect (int type) {
    List<ParticleEffect> appear = m_effectDic [0];
    ParticleEffect particleEffect = appear [type];
    return particleEffect;
  }

  // 폭탄 얻기
  public ParticleEffect GetBombEffect () {
    List<ParticleEffect> bomb = m_effectDic [4];
    ParticleEffect particleEffect = bomb [0];
    return particleEffect;
  }


	void Start () {
    // 튜투리을
    this.CheckTuturial ();

    // 버전
    this.SetVer ();
	}

  // 튜투리얼
  private void CheckTuturial () {
    // TUTURIAL stays 0 until CloseTuturial(true) stores 1, so the tutorial opens on every launch
    // until then.
    int tuturial = PlayerPrefs.GetInt ("TUTURIAL", 0);
    if (tuturial == 0) {
      m_tuturialPanel.SetActive (true);
    } else {
      m_tuturialPanel.SetActive (false);
    }
  }

  // 광고
  void OnAdsShowResultCallBack (ShowResult result) {
    // Only an ad watched to the end continues the game.
    if (result != ShowResult.Finished) {
      return;
    }

    // 광고를 보았따.
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("R_Ad_Continue");

    // 콘티뉴 이겟
    ContinuePanelControll (false);

    // 콘티뉴 팝업 표시
    m_appData.SetContinuePopUp (true);

    // 플레이어 삭제
    m_player.Delete ();
    // The old player is removed before MakePlayer. Because the continue flag is now true,
    // MakePlayer keeps the drawn lines and does not restart the coroutines or the destination.
    m_player = null;

    // 플레이어 생성
    MakePlayer ();
  }

  public void AdContinue () {
    // Offers the rewarded video only when an ad is ready. Otherwise it shows an error popup whose
    // button just closes it. gamePopUp may return null, and then nothing is shown.
    if (Advertisement.IsReady()) {
      NormalPopup popUp = m_appData.gamePopUp (m_canvas.transform);
      if (popUp != null) {
        popUp.setPopType ("MOVE CONTINUE?", NormalPopup.POP_2, GoSeeMovie);
      }
    } else {
      NormalPopup popUp = m_appData.gamePopUp (m_canvas.transform);
      if (popUp != null) {
        popUp.setPopType ("ERROR", NormalPopup.POP_ERR, CloseAdPopUp);
      }
    }
  }

  private void CloseAdPopUp () {
  }

  private void GoSeeMovie () {
    // The result arrives in OnAdsShowResultCallBack through m_showOpt, which was set up in Awake.
    Advertisement.Show ("rewardedVideo", m_showOpt);
  }

  // 콘티뉴
  public void GemContinue () {
    // With enough gems, a confirm popup showing the cost leads to UseGem. Otherwise a popup leads
    // to the shop.
    if (m_appData.GetGem () >= AppData.GEM_CONTINUE) {
      NormalPopup popUp = m_appData.gamePopUp (m_canvas.transform);
      if (popUp != null) {
        popUp.setPopType (AppData.GEM_CONTINUE+"", NormalPopup.POP_0, UseGem);
      }
    } else {
      NormalPopup popUp = m_appData.gamePopUp (m_canvas.transform);
      if (popUp != null) {
        popUp.setPopType ("", NormalPopup.POP_3, GoShop);
      }
    }
  }

  private void GoShop () {
    this.OpenShop ();
  }

  /// <summary>
  /// Same sequence as the ad path: charge the gems, close the continue panel, mark the continue as
  /// used so the next death goes straight to the result, then replace the player.
  /// </summary>
  private void UseGem () {
    // 잼 뺴기
    this.SetGem (-AppData.GEM_CONTINUE);

    // 광고를 보았따.
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("R_Gem_Continue");

    // 콘티뉴 이겟
    ContinuePanelControll (false);

    // 콘티뉴 팝업 표시
    m_appData.SetContinuePopUp (true);

    // 플레이어 삭제
    m_player.Delete ();
    m_player = null;

    // 플레이어 생성
    MakePlayer ();
  }

	// 버전
	private void SetVer () {
		string version = Application.version;
		m_verText.text = "Ver."+version;
	}

  // 게임 시작
  private void InitGame () {
    // BGM 멈추기
    this.StopBgm();

    // 젬
    this.UpdateGem ();
    this.UpdateSumGem ();

    // 스코어
    this.UpdateScore ();

    // An AD value of 1 hides the remove-ads button.
    int ad = PlayerPrefs.GetInt ("AD", 0);
    if (ad == 1) {
      m_nodadBtn.SetActive (false);
    }
  }

  // 사운드
  private void InitSound () {
    // The same stored value indexes the on/off sprite array and is passed as both volumes, so it
    // must be a valid index into m_soundOnOffArr.
    int sound = m_appData.GetSound();
    m_SoundImage.sprite = m_soundOnOffArr [sound];
    m_SoundPause.sprite = m_soundOnOffArr [sound];

    Singleton<SoundManager>.Instance.setVolume ("BGM", sound);
    Singleton<SoundManager>.Instance.setVolume ("EFFECT", sound);
  }

  public void SetSound () {
    m_appData.SetSound ();
    InitSound ();
  }

  // 프레임
	private void Update () {
    // SetState(0) runs here rather than in Start, on the first frame only.
    if (!m_firstStart) {
      this.SetState (0);
      m_firstStart = true;
    }

    if (Application.platform == RuntimePlatform.Android) {
      // GetKeyDown is true only on the frame the key goes down, so one press runs a branch once.
      if (Input.GetKeyDown (KeyCode.Escape)) {
        // Back is handled in priority order. On the menu with no popup it asks to exit. During
        // play, with the menu, result and continue panels all closed, it pauses. Otherwise, if a
        // popup is open, it closes the web view.
        if (m_menuPanel.activeSelf && !m_appData.GetPopup()) {
          m_exitPop.Open ();
        } else if (!m_menuPanel.activeSelf && !m_resultPanel.activeSelf && !m_continuePanel.activeSelf) {
          SetState (4);
        } else if (m_appData.GetPopup ()) {
          m_appData.CloseWebView ();
        }
        return;
      }
    }
  }

  // 플레이어
  public Player GetPlayer () {
    return m_player;
  }

  // 목적지
  public Destination GetDestination () {
    return m_destination;
  }

  /// <summary>
  /// Creates a player and enters play state 1. The spawning coroutines, the first destination and
  /// the delayed IsEnermyMove call start only when no enemy coroutine is stored, which happens at
  /// the start of a run and not after a continue.
  /// </summary>
  public void MakePlayer () {
    // 라인 초기화
    if (!m_appData.GetContinuePopUp ()) {
      // A fresh run clears old drawn lines. A continue keeps them.
      this.LineArrClear ();
    }

    GameObject player = Instantiate (m_playerPrefab);
    m_player = player.GetComponent<Player> ();
    m_player.SetData (m_matrix, this.GetComponent<Stage>());
    player.transform.SetParent (this.transform, false);

    // 게임 스타트
    SetState(1);

    // GameObjectReset sets this back to null, which makes the next run start everything again.
    if (m_enermyMakeCoroutine == null) {
      
      // 적 시작
      m_enermyMakeCoroutine = StartCoroutine(Enermy ());

      // 맵 시작
      m_mapChangeCoroutine = StartCoroutine (MapChange ());

      // 코인 시작
      m_coinCoroutine = StartCoroutine (Coin ());

      // 목적지 만들기
      MakeDestination();

      // 적 0.5초 후 움직이게
      Invoke("IsEnermyMove", 0.5f);
    }

    // 사운드
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_pcgen");
  }

  /// <summary>
  /// The state is stored in AppData before acting on it, so coroutines and other readers see it at
  /// once. State 0 is the title menu, 1 is play, 2 chooses between continue and result, 3 ends the
  /// game and returns to 0, 4 pauses and 5 shows the result. States 2 and 3 call SetState again
  /// from inside.
  /// </summary>
  public void SetState (int state) {
    m_appData.SetState (state);
    switch (state) {
    case 0:
      // 사운드 최기화
      this.InitSound();

      // 젬
      this.InitGame ();

      // pause
      this.SetPause (false);

      // 결과창 닫기
      ResultPanelControll(false);

      // 메뉴 열기
      MenuPanelControll(true);

      // bgm
      this.PlayBgmTitle();

      // AdMob
      if (!m_tuturialPanel.activeSelf) {
        m_appData.AdMobBannerShow ();
      }
      // The banner is shown only if the tutorial is closed. CloseTuturial shows it later
      // otherwise.
      m_appData.AdMobCheck ();

      // barodu pop up
      this.CheckThankPopup ();

      // 정지
      GameStop(1);
      break;

    case 1:
      // bgm
      this.StopBgmTitle();
      this.PlayBgm();

      // 정지
      GameStop(1);

      // 메뉴닫기
      MenuPanelControll(false);

      // pause
      this.SetPause (false);

      // 메스지 패널
      ContinuePanelControll(false);

      // AdMob
      m_appData.AdMobBannerHide ();
      // Play hides the banner and updates the ad counter AppData keeps.
      m_appData.SetAdMobCount ();
      break;

    case 2:
      // The continue panel opens only while no continue has been used in this run. After one
      // continue, a death goes straight to the result.
      if (!m_appData.GetContinuePopUp ()) {
        ContinuePanelControll (true);
      } else {
        SetState (5);
      }
      break;


    case 5:
      // 결과창 열기
      ResultPanelControll(true);
      break;

    case 3:
      GameOver ();
      // GameOver resets the run before the return to the title state.
      SetState (0);
      break;

    case 4:
      // 정지
      GameStop(0);

      // pause
      this.SetPause (true);
      break;
    }

  }

  // 콘티뉴 닫기
  public void ContinueClose () {
    // 메스지 패널
    ContinuePanelControll(false);
    // Closing the continue panel counts as using up the continue, so the result follows at once.
    m_appData.SetContinuePopUp (true);
    SetState (5);
  }

  // 리설트 패널
  private void ResultPanelControll (bool nbool) {
    m_resultPanel.SetActive (nbool);
    if (nbool) {
      m_appData.SetPopup (true);
    } else {
      m_appData.SetPopup (false);
    }
  }

  public void CloseResult () {
    // 상태 변경
    SetState(3);
  }

  // 게임 정지
  private void GameStop (int timeScale) {
    Time.timeScale = timeScale;
  }

  // 게임 오버
  private void GameOver () {
    // Clears the continue flag and continue score so the next run can continue once again.
    m_appData.SetContinuePopUp (false);
    m_appData.ReSetContinueScore (0);

    this.UpdateScore ();
    // Adds the gems earned this run to the saved total, then clears the earned count.
    this.SetGem (m_appData.GetEarnGem ());

    m_appData.ReSetEarnGem();

    // AdMob
    m_appData.AdMobBannerShow ();

    // 오브젝트 리셋
    this.GameObjectReset ();
  }

  // 게임 오브젝트 리셋
  private void GameObjectReset () {
    // 이펙트
    this.ResetEffect();

    // 적
    EnermyArrClear ();

    // 지뢰 초기화
    MineArrClear ();

    // 폭탄 초기화
    BombArrClear ();

    // 플레이어
    if (m_player != null) {
      m_player.Delete();
    }

    // 목적지
    if (m_destination != null) {
      m_destination.EffectAndDelete ();
      m_destination = null;
    }

    // 아이템 초기화
    ItemArrClear ();

    // 코인 초기화
    CoinArrClear ();

    // 전기 초기화
    ElectricArrClear ();

    // 코루틴 멈추기
    StopCoroutine (m_enermyMakeCoroutine);
    // All three coroutines are stopped, then their handles are cleared so that MakePlayer's null
    // check will start them again on the next run.
    StopCoroutine (m_mapChangeCoroutine);
    StopCoroutine (m_coinCoroutine);

    m_coinCoroutine = null;
    m_enermyMakeCoroutine = null;
    m_mapChangeCoroutine = null;

    // 맵 변경
    m_matrix.MatrixReset ();
  }

  // 적 초기화
  private void EnermyArrClear () {
    // Each entry is deleted before the list is emptied. The clear helpers below follow the same
    // pattern.
    for (int i = m_enermyArr.Count-1; i >= 0; i--) {
      Enermy obj = m_enermyArr [i];
      obj.Delete ();
    }
    m_enermyArr.Clear ();
  }

  // 지뢰 초기화
  private void MineArrClear () {
    for (int i = m_itemGroundArr.Count-1; i >= 0; i--) {
      Mine obj = m_itemGroundArr [i];
      obj.Delete ();
    }
    m_itemGroundArr.Clear ();
  }

  // 폭탄 초기화
  private void BombArrClear () {
    for (int i = m_itemBombArr.Count-1; i >= 0; i--) {
      Bomb obj = m_itemBombArr [i];
      obj.Delete ();
    }
    m_itemBombArr.Clear ();
  }
    
  // 코인 초기화
  private void CoinArrClear () {
    for (int i = m_coinArr.Count-1; i >= 0; i--) {
      Coin obj = m_coinArr [i];
      obj.Delete ();
    }
    m_coinArr.Clear ();
  }
  // 전기 초기화
  private void ElectricArrClear () {
    // Electric lines are found as children of their board rather than kept in a list, and each is
    // deleted.
    ElectricLine[] obj = m_elctricLineBoard.GetComponentsInChildren<ElectricLine>();
    for (int i = obj.Length-1; i >= 0; i--) {
      ElectricLine line = obj [i];
      line.Delete ();
    }
  }

  private void LineArrClear () {
    DrawLine[] obj = m_lineBoard.GetComponentsInChildren<DrawLine>();
    for (int i = obj.Length-1; i >= 0; i--) {
      DrawLine line = obj [i];
      Destroy (line.transform.gameObject);
    }
  }

  // 아이템 초기화
  private void ItemArrClear () {
    // GameObjectReset has already deleted the destination and cleared it.
    if (m_destination != null) {
      m_destination.EffectAndDelete ();
    }
  }

  // 메뉴 패널 열기
  private void MenuPanelControll (bool nbool) {
    m_menuPanel.SetActive (nbool);
  }

  // 콘티뉴 패널 컨트롤
  private void ContinuePanelControll (bool nbool) {
    m_continuePanel.SetActive (nbool);

    if (nbool) {
      m_appData.SetPopup (true);
    } else {
      m_appData.SetPopup (false);
    }
  }

  // 적 만들기
	private IEnumerator Enermy () {
    yield return new WaitForSeconds (0.5f);
		while (true) {
			if (m_appData.GetState () == 1) {
        // Uses <=, so with an enemy count of 3 it spawns while 0 to 3 exist and can reach 4.
        // WaitForSeconds follows Time.timeScale, so pausing at 0 stops spawning.
        if (m_enermyArr.Count <= m_appData.GetEnermyCount ()) {
          // 적 만들기
          MakeEnermy ();
        }
			}
      yield return new WaitForSeconds (AppData.ENERMY_MAKE_TIME);
		}
  }

  // 코인 만들기
  private IEnumerator Coin () {
    // The first coin waits one full interval. After that, one coin is made per interval while the
    // state is 1.
    yield return new WaitForSeconds (AppData.COIN_MAKE);
    while (true) {
      if (m_appData.GetState () == 1) {
        MakeCoin ();
      }
      yield return new WaitForSeconds (AppData.COIN_MAKE);
    }
  }

  // 적 1 만들기
  private void MakeEnermy () {
    GameObject enermy = Instantiate (m_EnermyPrefab);
    Enermy enermyControl = enermy.GetComponent<Enermy> ();
    // The current list count becomes the new enemy's index, so indexes follow spawn order within a
    // run.
    enermyControl.SetData (this.GetComponent<Stage>(), m_enermyArr.Count);
    enermy.transform.SetParent (this.transform, false);
    m_enermyArr.Add (enermyControl);

    // 등장 효과음
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_portal");
  }

  // 적 움직이기
  public void IsEnermyMove () {
    // Enemies of type 1 or 2 start moving only if none of them is already in state 1 or 2. Then
    // every one whose tail is active is set to state 1.
    bool isMove = true;
    for (int i = 0; i < m_enermyArr.Count; i++) {
      Enermy enermy = m_enermyArr [i];
      if (enermy.m_enermyType == 1 || enermy.m_enermyType == 2) {
        if (enermy.m_enermyState == 1 || enermy.m_enermyState == 2) {
          isMove = false;
          break;
        }
      }
    }

    if (isMove) {
      for (int i = 0; i < m_enermyArr.Count; i++) {
        Enermy enermy = m_enermyArr [i];
        if (enermy.m_enermyType == 1 || enermy.m_enermyType == 2) {
          if (enermy.m_tailObj.activeSelf) {
            enermy.SetEnermyState (1);
          }
        }
      }
    }
  }

  // 목적지
  public void MakeDestination () {
    GameObject destination = Instantiate (m_destinationPrefab);
    m_destination = destination.GetComponent<Destination> ();
    m_destination.SetData (m_matrix, this.GetComponent<Stage>());
    destination.transform.SetParent (this.transform, false);

    // 사운드
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_itemGen");
  }

  // 코인 생성
  public void MakeCoin () {
    GameObject coin = Instantiate (m_coinPrefab);
    Coin coinCompo = coin.GetComponent<Coin> ();
    coinCompo.SetData (m_matrix, this.GetComponent<Stage>());
    coin.transform.SetParent (this.transform, false);

    // 사운드
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_itemGen");

    m_coinArr.Add (coinCompo);
    // Past COIN_DUR coins, the oldest one (index 0) is deleted. For example, a COIN_DUR of 3
    // deletes one as the fourth arrives.
    if (m_coinArr.Count > AppData.COIN_DUR) {
      Coin coinDel = m_coinArr [0];
      coinDel.Delete ();
    }
  }

  // 목적지 획득
  public void GetItem (Destination item) {
    // 점수
    ItemApply(item);

    // A new destination is created at once, so one is always present during play.
    MakeDestination();

    UpdateScore ();
  }

  // 코인 획득
  public void GetCoin (Coin coin) {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_gem");
    ItemType type = coin.m_itemType;
    // SetScore adds the player's bonus to the coin's base value.
    int score = type.m_score;
    this.SetScore (score);
    coin.Delete ();
  }

  // 목적지 애플레이
  private void ItemApply (Destination des) {
    ItemType type = des.m_itemType;
    // 점수 
    int score = type.m_score;

    switch (type.m_itemIndex) {
    case 0:
      break;
    case 1:
      break;
    case 2:
      break;
    case 3:
      break;
    case 4:
      break;
    case 5:
      break;
    case 6:
      break;
    case 7:
      break;
    }

    this.SetScore (score);
    des.Delete ();
  }

  // 스코어
  public void SetScore (int score) {
    // Adds the player's bonus to every award. For example, base 10 plus bonus 2 adds 12. A null
    // m_player would throw here.
    m_appData.SetScore (score+m_player.m_itemplus_Score);
    UpdateScore ();
  }

  // 점수 업데이트
  public void UpdateScore () {
    m_score.text = m_appData.GetScore ().ToString();
    m_bestScore.text = m_appData.GetBestScore ().ToString();
  }

  // 젬
  public void SetGem (int gem) {
    // gem is a change, not a total. Negative values spend gems. The new total is saved to
    // PlayerPrefs "GEM" each time.
    m_appData.SetGem (gem);
    UpdateSumGem ();

    PlayerPrefs.SetInt ("GEM", m_appData.GetGem ());
  }

  // 획득 젬
  public void SetEarnGem (int gem) {
    m_appData.SetEarnGem (gem);
    UpdateGem ();
    UpdateSumGem ();
  }

  // 젬 업데이트
  public void UpdateGem () {
    m_gem.text = "X "+m_appData.GetEarnGem().ToString();
  }

  // 가진 젬 업데이트
  public void UpdateSumGem () {
    m_gemSum.text = "X "+m_appData.GetGem().ToString();
  }

  // 맵 변경
  private IEnumerator MapChange () {
    while (true) {
      if (m_appData.GetState () == 1) {
        // Map changes begin only at MAP_CHANGE_SCORE, one change per MAP_CHANGE_TIME during play.
        if (m_appData.GetScore () >= AppData.MAP_CHANGE_SCORE) {
          int point = m_matrix.GetMatrixPointCount ();
          // 보여지는 거 숨기기
          if (point >= AppData.MAP_CHANGE_BLOCK1) {
            List<MatrixPoint> showArr = m_matrix.GetMatrixShowPointArr ();
            int randomS = UnityEngine.Random.Range (0, showArr.Count);
            MatrixPoint pointShow = showArr [randomS];
            pointShow.SetIsShow (false);
          } else if (point >= AppData.MAP_CHANGE_BLOCK) {
            // The integer Range excludes its upper bound, so this gives 0 or 1 with even odds.
            int randomInt = UnityEngine.Random.Range (0, 2);
            // 보여지는 거 숨기기
            if (randomInt == 0) {
              List<MatrixPoint> showArr = m_matrix.GetMatrixShowPointArr ();
              int randomS = UnityEngine.Random.Range (0, showArr.Count);
              MatrixPoint pointShow = showArr [randomS];
              pointShow.SetIsShow (false);
            // 숨겨지는 거 보이기
            } else {
              List<MatrixPoint> noShowArr = m_matrix.GetMatrixNoShowPointArr ();
              int randomN = UnityEngine.Random.Range (0, noShowArr.Count);
              MatrixPoint pointNoShow = noShowArr [randomN];
              pointNoShow.SetIsShow (true);
            }
            // 숨겨지는 거 보이기
          } else {
            List<MatrixPoint> noShowArr = m_matrix.GetMatrixNoShowPointArr ();
            int randomN = UnityEngine.Random.Range (0, noShowArr.Count);
            MatrixPoint pointNoShow = noShowArr [randomN];
            pointNoShow.SetIsShow (true);
          }
        }
      }
      yield return new WaitForSeconds (AppData.MAP_CHANGE_TIME);
    }
  }

  // 일시 정지
  public void SetPausePanel (bool nbool) {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    // Pausing goes to state 4 (time scale 0). Resuming re-enters play state 1, which restarts the
    // play BGM.
    if (nbool) {
      this.SetState (4);
    } else {
      // 일시 정지 풀기
      this.SetState (1);
    }
  }

  private void SetPause (bool nbool) {
    m_pausePanel.SetActive (nbool);

    if (nbool) {
      m_appData.SetPopup (true);
    } else {
      m_appData.SetPopup (false);
    }
  }

  // 사운드 설정
  public void SetSound (GameObject soundObj) {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    // Only flips the SOUND pref between 0 and 1. Sprites and volumes are left as they are.
    int sound = PlayerPrefs.GetInt ("SOUND", 0);
    if (sound == 0) {
      PlayerPrefs.SetInt ("SOUND", 1);
    } else {
      PlayerPrefs.SetInt ("SOUND", 0);
    }
  }

  // 상점
  public void OpenShop () {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");
    // The same button opens and closes the shop.
    if (m_shopPanel.activeSelf) {
      m_shopPanel.SetActive (false);
    } else {
      m_shopPanel.SetActive (true);
    }
  }

  // 다시 시작
  public void PauseContinue () {
    // 사운드
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    // 다시 시작
    SetState (1);
  }

  // 나가기
  public void GameExit () {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    NormalPopup popUp = m_appData.gamePopUp (m_canvas.transform);
    if (popUp != null) {
      // Confirming leads to GameEnd.
      popUp.setPopType (AppData.GEM_CONTINUE+"", NormalPopup.POP_16, GameEnd);
    }
  }

  private void GameEnd () {
    // Earned gems are cleared before state 3, ahead of GameOver adding GetEarnGem to the saved
    // total.
    m_appData.ReSetEarnGem ();
    SetState (3);
  }

  // 광고 보기
  public void SeeAdsContinue () {
    
  }

  // 결과창 멈추기
  public void SetResult (bool nbool) {
    // 사운드
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    m_resultPanel.SetActive (nbool);

    if (nbool) {
      m_appData.SetPopup (true);
    } else {
      m_appData.SetPopup (false);
    }
  }

  // 방향 받기
  public void MovePlayer (float x, float y) {
    // Input is ignored while there is no player.
    if (m_player != null) {
      m_player.GetFindDirAndMove (x, y);
    }
  }

  // 타이틀 사운드
  private void PlayBgmTitle () {
    Singleton<SoundManager>.Instance.play ("BGM", "bgm_title", true);
  }
  private void StopBgmTitle () {
    Singleton<SoundManager>.Instance.stop ("BGM", "bgm_title");
  }

  // bgm
  private void PlayBgm () {
    Singleton<SoundManager>.Instance.play ("BGM", "bgm_play", true);
  }
  public void StopBgm () {
    Singleton<SoundManager>.Instance.stop ("BGM", "bgm_play");
  }

  // 튜투리얼 닫기
  public void CloseTuturial (bool nbool) {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    if (nbool) {
      PlayerPrefs.SetInt ("TUTURIAL", 1);
    }
    m_tuturialPanel.SetActive (false);

    // AdMob
    m_appData.AdMobBannerShow ();
  }

  // 랭킹
  public void ShowLeaderBoard () {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");
    m_GooglePlayLogin.ShowLeaderboardUI();
  }

  // baroda pop up
  private void CheckThankPopup () {
    // The thank-you popup is shown only while APP_RATE is 0 and AppData.CheckThank agrees.
    // ThankPopup stores 1, which stops it for good.
    if (PlayerPrefs.GetInt ("APP_RATE", 0) == 0) {
      if (m_appData.CheckThank ()) {
        m_thankPupupPanel.SetActive (true);
      }
    }
  }

  // 페북 공유
  public void OpenFeed () {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("R_Result_Feed");

    // Both channels are muted before the web view opens. InitSound restores them from the stored
    // setting on the next title state.
    Singleton<SoundManager>.Instance.setVolume ("BGM", 0);
    Singleton<SoundManager>.Instance.setVolume ("EFFECT", 0);

    m_appData.StartWebView (Constant.FACEBOOK_PAGE);
  }

  // 다운로드 링크 보내기
  public void OpenDownLink () {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("R_Like");

    m_gameShare.ShareApp ();
  }

  // 광고 제거
  public void OpenNoAd () {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    Purchaser purchaser = this.GetComponent<Purchaser> ();
    purchaser.BuyNonConsumable (Purchaser.kProductIDNonConsumable_noad);
  }

  // 인앱결제
  public void UpdateGemSumCount(int gem) {
    this.SetGem (gem);
  }

  // 젬 코드
  public void BuyGem (string code) {
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    Purchaser purchaser = this.GetComponent<Purchaser> ();

    // The remove-ads code and "Restore" are sent as non-consumable purchases. Every other code is
    // bought as consumable gems.
    if (code.Equals (Purchaser.kProductIDNonConsumable_noad)) {
      purchaser.BuyNonConsumable (code);
    } else if (code.Equals ("Restore")) {
      purchaser.BuyNonConsumable (code);
    }else {
      purchaser.BuyConsumable (code);
    }
  }
}
