/*
 * SetEffect stores a type and a target and shows this effect. Delete later deletes the target's
 * Enermy for type 1 or its Player for type 0.
 */
using UnityEngine;

public class EffectExploer : MonoBehaviour {

	private GameObject m_parentObj;

	private int m_type;

	public void SetEffect(int type, GameObject obj)  {
		m_type = type;
		m_parentObj = obj;

		this.gameObject.SetActive(true);
	}

	public void Delete() {
		switch(m_type) {
			// 몬스터
			case 1 : {
					Enermy _enermy = m_parentObj.GetComponent<Enermy>();
					_enermy.Delete();
			}
			break;
			// 플레이어
			case 0 : {			
					Player _player = m_parentObj.GetComponent<Player>();
					_player.Delete();
			}
			break;
		}
	}
}
