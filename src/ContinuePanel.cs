/*
 * Fills the continue panel with the score, the gem total in white plus the earned gems in gold
 * using rich-text tags, and the GEM_CONTINUE cost. OnEnable reruns this, so the numbers refresh
 * each time the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePanel : MonoBehaviour {
	
	public Text m_continueScoreText;
	
	public Text m_continueScoreGemText;

	public Text m_coin;

	private AppData m_appData;
	
	void Awake() {
		m_appData = Singleton<AppData>.Instance;
	}

	void Start () {
		ContinueUpdateScore( );

	}


	private void ContinueUpdateScore() {
		m_continueScoreText.text = m_appData.GetScore().ToString();
		string gem = m_appData.GetGem().ToString();
		string earnGem = m_appData.GetEarnGem().ToString();
		m_continueScoreGemText.text = "<color=#FFFFFFFF>" +  gem +  "</color><color=#FFD54EFF>" +  " + " +  earnGem +  "</color>";

		m_coin.text = AppData.GEM_CONTINUE.ToString();
	}

	void OnEnable() {
		Start();
	}
}
