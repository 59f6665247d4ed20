/*
 * Popup controller that fills message text, shows a button set chosen by a type code and runs
 * stored callbacks on click. Start plays the open animation, goClick invokes the callbacks and
 * then triggers the back animation, and delete destroys the parent object rather than this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class StackPopup : MonoBehaviour
{
    public static int POP_YES_NO = 101;
    public static int POP_OK = 100;
    public static int POP_YES_NO_CREATION = 2;
    public static int POP_23 = 23;

    public delegate void CallDelegate();
    public CallDelegate m_call;
    public Text m_title;
    public Text m_message;
    public GameObject m_yes;
    public GameObject m_no;
    public GameObject m_ok;
    public GameObject m_creation;
    public GameObject m_one;
    public GameObject m_two;
    public Animator m_animator;

    private void Start()
    {
        m_animator.SetTrigger("open");
    }

    public void goClose()
    {
        m_animator.SetTrigger("back");
    }

    public void delete()
    {
        // The whole parent object goes, taking this popup and any sibling objects under that
        // parent with it.
        GameObject prt = this.transform.parent.gameObject;
        Destroy(prt);
    }

    public void setPopType(string txt, int type, CallDelegate call)
    {
        // Callbacks accumulate with +=, so calling setPopType twice makes one click run both.
        m_call += call;

        // This type ignores txt, shows a fixed title and reward text, and returns before the other
        // branches.
        if (type == POP_23)
        {
            m_title.text = "레벨업보상";
            m_ok.SetActive(true);
            m_no.SetActive(false);
            m_message.text = "랭크업 보상을 받았습니다.\n\n보석 : 1 \n골드 : 500 \n성장파티 : 1 ";
            return;
        }

        if (type == POP_OK)
        {
            m_message.text = txt;
            m_ok.SetActive(true);
            m_no.SetActive(false);
        }
        else if (type == POP_YES_NO_CREATION)
        {
            m_message.text = txt;
            m_creation.SetActive(true);
            m_no.SetActive(true);
        }
        else
        {
            // Any other type code, POP_YES_NO included, shows both the yes and no buttons.
            m_message.text = txt;
            m_yes.SetActive(true);
            m_no.SetActive(true);
        }

    }

    public void goClick()
    {
        m_call();

        goClose();
    }


}
