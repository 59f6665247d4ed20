/*
 * Item pickup that SetData gives an ItemType from AppData's ITEM list, chosen by score and chance.
 * It activates the matching child sprite and places the item on a random empty grid point. On
 * PLAYER contact it plays that item's sound, applies the item to the Player and passes itself to
 * the stage's GetItem. Delete grows and fades the active sprite before destroying the object, so
 * SetItem must have set m_typeObj first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Destination : MonoBehaviour {

	public GameObject m_Gem;

	public GameObject m_P_Laser;

	public GameObject m_L_Laser;

	public GameObject m_C_Laser;

	public GameObject m_Gun;

	public GameObject m_Saw;

	public GameObject m_Bomb;

	public GameObject m_Mine;

	private AppData m_appData;

	private Matrix m_matrix;

	private Stage m_stage;

	public ItemType m_itemType;

	private SpriteRenderer m_typeObj;
	


	void Awake() {
		m_appData = Singleton<AppData>.Instance;
	}

	public void SetData( Matrix matrix, Stage stage) {
		m_matrix = matrix;
		m_stage = stage;

		SetItemType();

		SetLocation();
	}

	/// <summary>
	/// Draws 0 to 99. Values up to ITEM_GEM_PERCENT inclusive give only the gem, so a setting of 10
	/// means 11 chances in 100. Otherwise every item whose m_appear is at or below the score is a
	/// candidate, the gem included, each with equal odds.
	/// </summary>
	private void SetItemType(){
		int _score = m_appData.GetScore();
		ArrayList _itemArr = m_appData.m_dataDic["ITEM"];
		ArrayList _sameScoreArr = new ArrayList();
		int _percent = Random.Range(0,100);
		for( int i = 0 ;i < _itemArr.Count ; i++ ) {
			ItemType _itemType = (ItemType) _itemArr[i];
			// In the gem branch only the first item with index 0 is added, and the loop stops
			// there.
			if(_percent <= AppData.ITEM_GEM_PERCENT) {
				if(_itemType.m_itemIndex == 0) {
					_sameScoreArr.Add(_itemType);
					break;
				}
			} else {
				if( _score >= _itemType.m_appear) {
					_sameScoreArr.Add(_itemType);
				}
			}			
		}

		// Picks uniformly among the candidates; for example, with three candidates each has a
		// one-in-three chance.
		int _rndNum = Random.Range(0,_sameScoreArr.Count);

		m_itemType = (ItemType) _sameScoreArr[_rndNum];
		
		SetItem();
	}

	/// <summary>
	/// Maps indexes 0 to 7 to one child object each, turning it on and keeping its SpriteRenderer
	/// for the fade. Any other index activates nothing.
	/// </summary>
	private void SetItem() {
		switch(m_itemType.m_itemIndex) {
			// Gem
			case 0: {
					m_Gem.SetActive(true);
					m_typeObj = m_Gem.GetComponent<SpriteRenderer>();
				}
			break;
			// P Laser
			case 1: {
					m_P_Laser.SetActive(true);
					m_typeObj = m_P_Laser.GetComponent<SpriteRenderer>(); 
				}
			break;
			// L Laser
			case 2: {
					m_L_Laser.SetActive(true);
					m_typeObj = m_L_Laser.GetComponent<SpriteRenderer>(); 
				}
			break;
			// C Laser
			case 3: {
					m_C_Laser.SetActive(true);
					m_typeObj = m_C_Laser.GetComponent<SpriteRenderer>();
				}
			break;
			// Gun
			case 4: {
					m_Gun.SetActive(true);
					m_typeObj = m_Gun.GetComponent<SpriteRenderer>(); 
				}
			break;
			// Saw
			case 5: {
					m_Saw.SetActive(true);
					m_typeObj = m_Saw.GetComponent<SpriteRenderer>(); 
				}
			break;
			// Bomb
			case 6: {
					m_Bomb.SetActive(true);
					m_typeObj = m_Bomb.GetComponent<SpriteRenderer>(); 
				}
			break;
			// Mine
			case 7: {
					m_Mine.SetActive(true);
					m_typeObj = m_Mine.GetComponent<SpriteRenderer>(); 
				}
			break;
		}
	}

	/// <summary>
	/// Uses the same placement as the coin, a random empty grid point; if the grid returns null it
	/// only logs.
	/// </summary>
	private void SetLocation() {
		List<MatrixPoint> _matrixMaxArr = m_matrix.GetMatrixEmptyPointArr();
		if(_matrixMaxArr != null) {		
			int _idx = Random.Range(0, _matrixMaxArr.Count);
			MatrixPoint _matrixPointTemp = _matrixMaxArr[_idx];

			this.transform.localPosition = _matrixPointTemp.transform.localPosition;
		} else {
			Debug.Log("NULL");
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		string tag = other.gameObject.tag;
		
		if(tag.Equals("PLAYER")) {
			Player _player = other.gameObject.GetComponent<Player>();
			// Index 3 turns on both laser kinds. The gem adds GEM_PLUS plus the player's gem bonus
			// to the stage's earned gems.
			switch(m_itemType.m_itemIndex) {
							//보석
				case 0 : {
					Singleton<SoundManager>.Instance.playOneShot("EFFECT" , "eff_gem"); //gemEffect
					m_stage.SetEarnGem(AppData.GEM_PLUS + _player.m_itemplus_Gem);
				}
				break;
							// 폭탄
				case 6 : {
					Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_bomb");
					_player.MakeBomb();
				}
				break;
							// L-Laser 와 P-Laser 동시
				case 3 : {
					Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_laserC");
					_player.LLaserActive();
					_player.PLaserActive();
				}
				break;
							// 총
				case 4 : {
					Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_gun");
					_player.GunActive();
				}
				break;
							//L-Laser
				case 2 : {
					Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_laserLP");
					_player.LLaserActive();
				}
				break;
				case 7 : {
					Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_mine");
					_player.MakeMine();
				}
				break;
				case 1 : {
					Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_laserLP");
					_player.PLaserActive();
				}
				break;
				case 5 : {
					Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_saw");
					_player.SawActive();
				}
				break;
			}
			// Reached for every index, including any without a case.
			m_stage.GetItem(this.gameObject.GetComponent<Destination>());
		}
	}

	public void Delete() {

		StartCoroutine(GetItemEffect());

	}

	/// <summary>
	/// Unlike the coin, this removes the object from no stage list.
	/// </summary>
	public void EffectAndDelete() {
		Destroy(this.gameObject);
	}

	IEnumerator GetItemEffect() {
		Vector3 toSc = this.transform.localScale * 2.0f;
		Color color = m_typeObj.color;

		while(true) {
			this.transform.localScale = Vector3.Lerp(this.transform.localScale, toSc , 18.0f * Time.deltaTime);
			float dis = Vector3.Distance(this.transform.localScale, toSc);
			if(dis <= 0.1f ) {
				break;
			}
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);

		while(color.a > 0) {
			// Alpha drops 8 per second, so a full fade takes about an eighth of a second.
			color.a -= 8.0f * Time.deltaTime;
			m_typeObj.color = color;
			yield return null;
		}

		EffectAndDelete();
	}
	

}
