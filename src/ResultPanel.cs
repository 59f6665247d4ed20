/*
 * Shows the end-of-game score, best score, gem total and gems earned, and offers a random
 * multiplier on the earned gems in return for watching a rewarded video. OnEnable calls Start, so
 * the panel fills itself each time it is shown. OnDisable clears m_showBonus, so the next showing
 * rolls a new bonus. An ad goes through SeeAds, then a popup, GoSeeMovie, Advertisement.Show and
 * OnAdsShowResultPlusCallBack. Only a finished ad grants the bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ResultPanel : MonoBehaviour {

	public Text m_resultScoreText;
	public Text m_resultBestSCoreText;
	public GameObject m_resultBallonBtn;

	public Text m_resultBallonText;
	public Text m_resultBonusSumText;

	public Text m_resultEarnGemText;

	private AppData m_appData;
	private bool m_showBonus = false;
	private int m_sum;

	public Stage m_stage;
	private ShowOptions m_showOpt = new ShowOptions ();

	void Awake() {
		m_appData = Singleton<AppData>.Instance;
	}

	// Use this for initialization
	void Start () {
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("F_Over");

		SetData ();

		m_showOpt.resultCallback = OnAdsShowResultPlusCallBack;
	}

	private void SetData() {
		m_resultScoreText.text = m_appData.GetScore ().ToString ();
		m_resultBestSCoreText.text = m_appData.GetBestScore ().ToString ();

		string gem = m_appData.GetGem().ToString();
		string earnGem = m_appData.GetEarnGem().ToString();

		// Rich text shows the gem total in white and the earned gems in yellow.
		m_resultEarnGemText.text = "<color=#FFFFFFFF>" + gem + "</color><color=#FFD54EFF> + " + earnGem + "</color>";

		if (!m_showBonus) {
			BonusData ();
		}

		m_appData.LeaderBoardSetScore ();
	}

	private void BonusData() {
		m_resultBallonBtn.SetActive (true);

		// The integer range excludes ADS_BONUS_MAX; for example, 5 earned gems with a roll of 3
		// give m_sum 15, shown as "+ 15".
		int bonus = Random.Range (2, AppData.ADS_BONUS_MAX);
		m_resultBallonText.text = "X" + bonus;

		m_sum = bonus * m_appData.GetEarnGem ();
		m_resultBonusSumText.text = "<color=#FFD54EFF> + " + m_sum + "</color>";
	}

	public void SeeAds() {
		if (Advertisement.IsReady()) {
			NormalPopup popUp = m_appData.gamePopUp (m_stage.m_canvas.transform);
			if (popUp != null) {
				popUp.setPopType ("MOVE CONTINUE?", NormalPopup.POP_8, GoSeeMovie);
			}
		} else {
			NormalPopup popUp = m_appData.gamePopUp (m_stage.m_canvas.transform);
			if (popUp != null) {
				popUp.setPopType ("ERROR", NormalPopup.POP_ERR, CloseAdPopUp);
			}
		}
	}

	void CloseAdPopUp() {

	}

	private void CompleteSeeAds() {
		
		// close button setActive false.
		m_resultBallonBtn.SetActive (false);
		// Setting m_showBonus before SetData stops the bonus from being rolled again.
		m_showBonus = true;

		m_appData.SetEarnGemSum (m_sum);
		SetData ();

		// The earned amount is read and passed to the stage before ReSetEarnGem clears it.
		m_stage.SetGem (m_appData.GetEarnGem ());
		m_appData.ReSetEarnGem ();
		m_stage.UpdateSumGem ();

		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("R_ad_add_Gem");
	}

	private void OnAdsShowResultPlusCallBack(ShowResult result) {
		// Only an ad watched to the end grants the bonus.
		if (result == ShowResult.Finished) {
			CompleteSeeAds ();
		}
	}

	private void GoSeeMovie() {
		Advertisement.Show ("rewardedVideo", m_showOpt);
	}

	void OnEnable() {
		Start ();
	}
	void OnDisable() {
		m_showBonus = false;
	}
}
