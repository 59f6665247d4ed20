/*
 * A quit confirmation popup. Start picks the message by the AppData language (0 gives the Korean
 * text, anything else English), Open and Close show or hide this object, and Exit passes quitting
 * to AppData.goExit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPop : MonoBehaviour
{
    public Text m_message;
    AppData m_appData;

    void Awake()
    {
        m_appData = Singleton<AppData>.Instance;
    }

    void Start()
    {
        m_message.text = m_appData.GetLanguage() == 0 ? "앱을 종료 하시겠습니까?" : "Are you sure you want to quit?";
    }

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void Exit()
    {
        m_appData.goExit();
    }

}
