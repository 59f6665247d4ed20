/*
 * Moves a bullet sideways each frame at BULLET_SPEED, to the left for type "Gun_L" and to the
 * right otherwise, until x passes half the root width, then destroys it. Touching an ENERMY-tagged
 * object destroys it sooner.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour {
	

	private string m_type;

	
	void Start () {
		StartCoroutine(Move());
	}
	
	public void SetBulletType(string type) {
		m_type = type;
	}
	
	IEnumerator Move() {
		float x = this.transform.localPosition.x;

		while(Mathf.Abs(x) < Singleton<AppData>.Instance.GetRootWidth() * 0.5f) {
			x = this.transform.localPosition.x;

			float speed =  AppData.BULLET_SPEED * Time.deltaTime;
			if(m_type.Equals("Gun_L")) {
				this.transform.Translate(new Vector3(-1 * speed, 0, 0));
			} else {
				this.transform.Translate(new Vector3(speed, 0, 0));
			}
			yield return null;
		}
		Destroy(this.gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		string tag = other.gameObject.tag;
		
		if(tag.Equals("ENERMY")) {
			Delete();
		}
	}
	
	void Delete() {
		Destroy(this.gameObject);
	}
}
