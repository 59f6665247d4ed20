/*
 * Configures and runs a modal popup: setPopType uses a type code to pick the title, message and
 * visible buttons, and stores the callback to run on confirmation. Text is Korean when the cached
 * language is 0 and English otherwise, though several types ignore the language. goClick runs the
 * stored callbacks and then closes the popup, and closing clears the callbacks and destroys the
 * tagged popup object.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalPopup : MonoBehaviour {

	/// <summary>
	/// Multicast callback run by goClick; setPopType adds to it and delete sets it to null.
	/// </summary>
	public CallDelegate m_call;

	public Text				m_title;
	public Text				m_message;
	public GameObject		m_yes;
	public GameObject		m_no; 
	public GameObject		m_ok;
	public GameObject		m_creation;
	public GameObject		m_one;
	public GameObject		m_two;

	/// <summary>
	/// Left at its default of 0, so a type code of 0 selects the gem-continue layout.
	/// </summary>
	public static int POP_0;
	public static int POP_YES_NO		= 101;
	public static int POP_OK			= 100;
	public static int POP_YES_NO_CREATION = 102;
	public static int POP_1				= 1;
	public static int POP_2				= 2;
	public static int POP_3				= 3;
	public static int POP_4				= 4;
	public static int POP_5				= 5;
	public static int POP_6				= 6;
	public static int POP_7				= 7;
	public static int POP_8				= 8;
	public static int POP_9				= 9;
	public static int POP_10			= 10;
	public static int POP_11			= 11;
	public static int POP_12			= 12;
	public static int POP_13			= 13;
	public static int POP_14			= 14;
	public static int POP_15			= 15;
	public static int POP_16			= 16;
	public static int POP_17			= 17;
	public static int POP_18			= 18;
	public static int POP_19			= 19;
	public static int POP_HARDSCORE		= 20;
	public static int POP_ERR			= 21;
	public static int POP_23			= 23;
	public static int POP_EXIT			= -1;

	public Animator m_animator;
	private AppData m_appData;
	private int m_lang;

	/// <summary>
	/// Unity runs this on instantiation, before Start, so the language is cached by the time
	/// setPopType reads m_lang.
	/// </summary>
	private void Awake() 
	{
		m_appData = Singleton<AppData>.Instance;
		m_lang	  = m_appData.GetLanguage();
	}

	private void Start () {
		// Start runs after any setup done on the same frame as instantiation, so the text is
		// already in place when the open animation plays.
		m_animator.SetTrigger("open");
	}

	
	public void goClose()
	{
		Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_btn");
		delete();
	}

	public void delete()
	{
		Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_btn");
		m_call = null;
		// Finds the popup by tag rather than through this component's own object, so it destroys
		// the first object found with that tag.
		GameObject obj = GameObject.FindGameObjectWithTag ("nomalpop");
		Destroy (obj);
	}

	public void setPopType(string txt, int type, CallDelegate call)
	{
		// Combining with += keeps handlers that are already attached, so calling setPopType twice
		// runs both callbacks on confirm.
		m_call += call;

		// Codes are tested in order and only the first match applies. Buttons are only switched
		// on, so the prefab's own active states decide the rest, except where m_no is switched
		// off.
		if(type == POP_2){
			m_title.text = (m_lang == 0) ? "광고시청" : "Ad SEE";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = (m_lang == 0) ? "광고시청 후 무료로 이어하기를 실행하시겠습니까?": "Would you like to watch video ad and 'Free Continue?'";
			
		}else if(type == POP_0){
			m_title.text = (m_lang == 0) ? "코인사용" : "USE COIN";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = (m_lang == 0) ? "젬 " + txt + "개를 사용하여 이어 하시겠습니까?" : "Would you like to use"  +  txt +  "Gems and have a 'Free Continue?'";

		}else if(type == POP_3){
			m_title.text = (m_lang == 0) ? "확인" : "CONFIRM";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = (m_lang == 0) ? "젬이 부족합니다. \n젬을 충전 하시겠습니까?": "Not enough Gem(s). \nWould you like to buy the Gems?";
			
		} else if(type == POP_7){
			m_title.text = (m_lang == 0) ? "코인사용" : "USE COIN";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = (m_lang == 0) ? "젬 "+ txt + "개를 사용하여 구입 하시겠습니까?" : "Would you like to use "+  txt +"Gems to buy?";
		}else if(type == POP_8){
			m_title.text = (m_lang == 0) ? "코인사용" : "USE COIN";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = (m_lang == 0) ? "광고시청 후 추가로 젬을 얻겠습니까?" : "Would you like to watch video ad and get  more Gems?";
		}else if(type == POP_9){

			// Types 9 to 16, 18 and 19 use fixed Korean text in the title, the message or both,
			// whatever m_lang is.
			m_title.text = string.Empty;
			m_ok.SetActive (true);
			m_message.text = "아직 생명체를 발견하지 못했습니다.";
		}else if(type == POP_10){
			m_title.text = "즉시완료!";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = "동영상 시청 후 방사 실험을 즉시 완료 하시겠습니까?";
		}else if(type == POP_11){
			m_title.text = "실행완료!";

			m_ok.SetActive (true);
			m_message.text = "방사 실험이 완료되었습니다. 관찰보고서를 확인하세요!";
		}else if(type == POP_12){
			m_title.text = "확인!";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = "사육장을 교체 하시겠습니까?";
		} else if(type == POP_13){
			m_title.text = "광고시청";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = "광고시청 후 무료로 보석을 받으시겠습니까?";
		} else if(type == POP_14){
			m_title.text = "확인";

			m_ok.SetActive (true);
			m_no.SetActive (false);
			m_message.text = "다이아가 부족합니다.";
		} else if(type == POP_15){
			m_title.text = "연구결과";

			m_ok.SetActive (true);
			m_no.SetActive (false);
			m_message.text = txt;
		} else if(type == POP_16){
			m_title.text = "저장하기";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = (m_lang == 0) ? "게임을 포기하시겠습니까?\n획득한 젬을 모두 잃게됩니다.": "Are you sure want to exit?\nYou will lose all the gems earn for this game.";
		}else if(type == POP_17){
			m_title.text = (m_lang == 0) ? "감사합니다" : "THANK YOU";
			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = (m_lang == 0) ? "별점으로 저희를 응원해주세요": "Please support us with a star rating.";
		}else if(type == POP_18){
			m_title.text = "확인";

			m_ok.SetActive (true);
			m_no.SetActive (false);
			string buyMent = (m_lang == 0) ? "상품을 구매하였습니다." : "ENG MENT";
			// txt is joined to the purchase phrase with no separator.
			m_message.text = txt + buyMent;
		}else if(type == POP_19){
			m_title.text = "확인";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = (txt +" 상품을 구매하시겠습니까?");
		}else if(type == POP_ERR){
			m_title.text = (m_lang == 0) ? "확인" : "CONFIRM";

			m_ok.SetActive (true);
			m_no.SetActive (false);
			m_message.text = (m_lang == 0) ? "에러": "Error";
		}else if(type == POP_EXIT){
			m_title.text = (m_lang == 0) ? "확인" : "CONFIRM";

			m_yes.SetActive (true);
			m_no.SetActive (true);
			m_message.text = (m_lang == 0) ? "앱을 종료 하시겠습니까?": "Are you sure you want to quit?";
		}else if(type == POP_OK){
			m_message.text = txt;

			m_ok.SetActive (true);
			m_no.SetActive (false);
		}else if(type == POP_YES_NO_CREATION) {
			// Enables the creation button in place of the yes button.
			m_message.text = txt;

			m_creation.SetActive (true);
			m_no.SetActive (true);
		} else {
			// Fallback for codes matched by no branch, such as POP_YES_NO, POP_1, POP_4 to POP_6,
			// POP_HARDSCORE and POP_23: shows txt with yes and no.
			m_message.text = txt;

			m_yes.SetActive (true);
			m_no.SetActive (true);
		}
	}
	
	public void goClick()
	{
		// Invokes every handler combined by setPopType, in the order they were added, before the
		// popup closes.
		m_call();

		goClose ();
	}
	public delegate void CallDelegate();

}
