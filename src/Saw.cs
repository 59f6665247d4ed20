/*
 * Switches itself off after the duration of item type 5 plus a bonus. SetData stores the bonus and
 * activates the object, and OnEnable then calls Start to schedule Stop; for example, a base of 10
 * plus 2 gives 12 seconds.
 */
using UnityEngine;

public class Saw : MonoBehaviour {

	private AppData m_appData;

	void Awake() {
		m_appData = Singleton<AppData>.Instance;
	}

	// Use this for initialization
	void Start () {
		int dur = m_appData.GetItemType (5).m_dur + m_itemPlus;
		Invoke ("Stop", dur);
	}

	int m_itemPlus;
	public void SetData(int itemPlus) {
		m_itemPlus = itemPlus;
		gameObject.SetActive (true);
	}
	
	private void Stop() {
		gameObject.SetActive (false);
	}
	
	void OnEnable() {
		Start ();
	}
}
