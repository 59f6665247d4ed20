/*
 * Coin pickup that SetData gives a fixed coin ItemType and places on a random empty grid point. A
 * PLAYER-tagged contact passes it to the stage's GetCoin. Delete starts an effect that doubles the
 * scale and then fades the sprite. EffectAndDelete then destroys the coin and removes it from the
 * stage's coin list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Coin : MonoBehaviour {

	private AppData m_appData;

	private Matrix m_matrix;

	private Stage m_stage;

	public ItemType m_itemType;

	public SpriteRenderer m_typeObj;



	void Awake() {
		m_appData = Singleton<AppData>.Instance;
	}

	public void SetData( Matrix matrix, Stage stage) {
		m_matrix = matrix;
		m_stage = stage;

		SetItemType();

		SetLocation();
	}

	private void SetItemType(){
		SetItem();
	}

	private void SetItem() {
		m_itemType = new ItemType(-1, "Coin", 5, 10 , AppData.COIN_PLUS, 0);
	}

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
			m_stage.GetCoin(this.gameObject.GetComponent<Coin>());
		}
	}

	public void Delete() {
		StartCoroutine(GetItemEffect());
	}

	public void EffectAndDelete() {
		Destroy(this.gameObject);
		m_stage.m_coinArr.Remove(this.GetComponent<Coin>());
	}

	IEnumerator GetItemEffect() {
		Vector3 toSc = this.transform.localScale * 2.0f;
		Color color = m_typeObj.color;

		while(true) {
			// Lerp closes a fraction of the remaining gap each frame and only approaches the
			// target, so the loop ends within 0.1 instead of waiting for an exact match.
			this.transform.localScale = Vector3.Lerp(this.transform.localScale, toSc , 18.0f * Time.deltaTime);
			float dis = Vector3.Distance(this.transform.localScale, toSc);
			if(dis <= 0.1f ) {
				break;
			}
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);

		// Alpha drops 10 per second, so a fully opaque sprite fades in about a tenth of a second.
		while(color.a > 0) {
			color.a -= 10.0f * Time.deltaTime;
			m_typeObj.color = color;
			yield return null;
		}

		EffectAndDelete();
	}
	

}
