/*
 * Gets the shared AppData in Awake and, at Start, takes its scale times 0.1.
 */
using UnityEngine;

public class EnermyTail : MonoBehaviour {

	AppData m_appData;

	void Awake()
	{
		m_appData = Singleton<AppData>.Instance;
	}

	void Start () {
		float scale = m_appData.GetScale() * 0.1f;
	}
	

}
