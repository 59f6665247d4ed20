/*
 * Shows a rate-the-app prompt. It switches its labels to English when AppData's language is 1.
 * Rating or declining stores APP_RATE = 1 so Stage never shows it again, while Later only hides
 * it.
 */
using UnityEngine;

public class ThankPopup : MonoBehaviour {
  // 텍스트
  public UnityEngine.UI.Text m_titleText;
  public UnityEngine.UI.Text m_messageText;
  public UnityEngine.UI.Text m_laterText;
  public UnityEngine.UI.Text m_okText;
  public UnityEngine.UI.Text m_noText;

  // 앱데이터
  private AppData m_appData;
  void Awake () {
    m_appData = Singleton<AppData>.Instance;
  }

  void Start () {
    if (m_appData.GetLanguage () == 1) {
      m_titleText.text = "THANK YOU";
      m_laterText.text = "later";
      m_messageText.text = "Thank you!\nSatisfied with our game? Please rate us.";
      m_okText.text = "yes";
      m_noText.text = "no";
    }
  }

  // 앱 평가
  public void GoAppRate () {
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("R_App_Rate");
    m_appData.AppRate ();
    // After the rating is started, NoRate stores the flag and closes the popup.
    NoRate ();
  }

  // 나중에
  public void Later () {
    // 사운드
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    // 닫기
    this.gameObject.SetActive (false);
  }

  // 평가 하지 않기
  public void NoRate () {
    // 사운드
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    PlayerPrefs.SetInt ("APP_RATE", 1);

    this.gameObject.SetActive (false);
  }
}
