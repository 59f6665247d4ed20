/*
 * Stores two endpoints from SetData and moves the end objects to them in Start, so SetData must
 * come first.
 */
using UnityEngine;

public class ElectricLine : MonoBehaviour {

	public GameObject m_p1Obj;

	public GameObject m_p2Obj;

	private Vector3 m_p1;



	private Vector3 m_p2;

	// Use this for initialization
	void Start () {
		m_p1Obj.transform.localPosition = m_p1;
		m_p2Obj.transform.localPosition = m_p2;
	}

	public void SetData(Vector3 p1, Vector3 p2) {
		m_p1 = p1;
		m_p2 = p2;
	}

	public void Delete() {
		Destroy(this.gameObject);
	}


}
