/*
 * StartEffect hides m_image. EndEffect checks the parent's tag: it deletes the parent's Mine or
 * Bomb if that component exists, hides this object for GUN, and does nothing for other tags.
 */
using UnityEngine;

public class EffectControll : MonoBehaviour {

	public GameObject m_parentObj;
	public GameObject m_image;

	public void StartEffect() {
		m_image.SetActive(false);
	}
	public void EndEffect() {	
		// 지뢰 삭제
		if(m_parentObj.tag.Equals("MINE")) {
			Mine _mine = m_parentObj.GetComponent<Mine>();
			if(_mine != null) {
				_mine.Delete();
			}
		} else if(m_parentObj.tag.Equals("GUN")) {
			this.gameObject.SetActive(false);
		}
		else if(m_parentObj.tag.Equals("BOMB")) {
			Bomb _bomb = m_parentObj.GetComponent<Bomb>();
			if(_bomb != null) {
				_bomb.Delete();
			}
		}
	}
}
