/*
 * Centres the object on the root area, puts a rotating background image at a random preset
 * position with one of three sprites, and spins it. The spin is a fixed random step per frame, so
 * its speed in degrees per second depends on frame rate.
 */
using UnityEngine;
using System.Collections;

public class Rolling : MonoBehaviour {

	private AppData m_appData;

	public Transform m_rotateImg;
	public Transform[] m_positionArr;

	void Awake() {
		m_appData = Singleton<AppData>.Instance;
	}

	// Use this for initialization
	void Start () {
		transform.localPosition = new Vector3 (m_appData.GetRootWidth() * 0.5f, -m_appData.GetRootHeight() * 0.5f, 0);
		int num = Random.Range (0, m_positionArr.Length);
		Transform tf = m_positionArr [num];
		m_rotateImg.localPosition = tf.localPosition;

		// The integer range is 1 to 3, matching sprite names ending 01 to 03.
		int imgNum = Random.Range (1, 4);

		SpriteRenderer spRender = m_rotateImg.gameObject.GetComponent<SpriteRenderer> ();
		spRender.sprite  = Resources.Load<Sprite> ("Images/BG/bg_ingame_0" + imgNum);
		StartCoroutine (Rotate ());
	}
	
	IEnumerator Rotate() {
		float rotate = Random.Range (0.1f, 0.2f);

		while(true) {
			m_rotateImg.Rotate (new Vector3 (0, 0, -rotate));
			yield return null;
		}
	}
}
