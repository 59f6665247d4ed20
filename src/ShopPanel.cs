/*
 * Builds the shop's gem purchase cells and ghost cells, refreshes the ghost cells and the "new"
 * label whenever it is enabled, and runs a gacha draw that spends GACHA_GEM gems after a
 * confirmation popup. Gem purchases are passed to Stage.BuyGem through the delegate given to each
 * TopGemCell.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ShopPanel : MonoBehaviour {

	public GameObject m_gemCellPrefab;
	public GameObject m_topGemBoard;

	public GameObject m_ghostCellPrefab;
	public GameObject m_ghostBoard;
	public GameObject m_newLabel;

	public Text m_gemCount;
	private AppData m_appData;

	public Stage m_stage;

	public GameObject m_gachaPanel;
	public ArrayList m_ghostArr = new ArrayList();

	public HorizontalLayoutGroup m_gemLayout;

	void Awake() {
		m_appData = Singleton<AppData>.Instance;
	}

	// Use this for initialization
	void Start () {
		MakeGemList ();
		MakeGhostList ();
		m_stage.UpdateSumGem ();
	}

	private void MakeGemList() {
		ArrayList arr = m_appData.m_dataDic ["SHOP_GEM"];

		// The last entry of SHOP_GEM gets no cell; for example, five entries produce four cells.
		int gemCount = arr.Count - 1;
		m_gemLayout.spacing = 70;
		for (int i = 0; i < gemCount; i++) {
			GemCell gc = (GemCell)arr [i];
			GameObject obj = Instantiate(m_gemCellPrefab);
			TopGemCell mg = obj.GetComponent<TopGemCell> ();
			mg.SetGemCellData (gc);
			mg.m_method = BuyItem;
			obj.transform.SetParent (m_topGemBoard.transform, false);
		}
	}

	private void MakeGhostList() {
		ArrayList arr = m_appData.m_buyItemArr;

		for (int i = 0; i < arr.Count; i++) {
			GhostCell gc = (GhostCell)arr [i];
			GameObject obj = Instantiate(m_ghostCellPrefab);
			GhostBuyCell mg = obj.GetComponent<GhostBuyCell> ();
			mg.SetGemCellData (gc, this.GetComponent<ShopPanel>());
			obj.transform.SetParent (m_ghostBoard.transform, false);
			// These cells are kept so Refresh can rebuild them later.
			m_ghostArr.Add (mg);
		}
	}

	// shopgemCell -> TopGemCell
	public void BuyItem(string code) {
		m_stage.BuyGem (code);
	}

	void OnEnable() {
		// On first enable this runs before Start, while m_ghostArr is still empty, so only the
		// "new" label is updated then.
		Refresh ();
	}

	public void Refresh() {
		for (int i = 0; i < m_ghostArr.Count; i++) {
			GhostBuyCell ghostBuyCell = (GhostBuyCell)m_ghostArr [i];
			ghostBuyCell.MakeCell ();
		}

		if (m_appData.CheckNew ()) {
			m_newLabel.SetActive (true);
		} else {
			m_newLabel.SetActive (false);
		}
	}

	public void GachaItem() {
		// The panel is switched off and on again around the draw, so its components get OnDisable
		// and OnEnable with the new result.
		m_gachaPanel.SetActive (false);
		// The cost goes to the stage as a negative change.
		m_stage.UpdateGemSumCount (-AppData.GACHA_GEM);
		m_appData.DoGachaPlay ();
		m_gachaPanel.SetActive (true);
		Refresh ();
	}

	public void DoGacha() {
		SoundManager.Instance.playOneShot ("EFFECT", "eff_btn");
		GameObject canvas = GameObject.FindGameObjectWithTag ("CANVAS_MAIN");

		// A balance exactly equal to the cost is enough to draw.
		if (m_appData.GetGem () >= AppData.GACHA_GEM) {
			NormalPopup popUp = m_appData.gamePopUp (canvas.transform);
			if (popUp != null) {
				popUp.setPopType (AppData.GACHA_GEM.ToString (), NormalPopup.POP_7, GachaItem);
			}
		} else {
			NormalPopup popUp = m_appData.gamePopUp (canvas.transform);
			if (popUp != null) {
				popUp.setPopType (string.Empty, NormalPopup.POP_3, ClosePop);
			}
		}
	}

	void ClosePop() {
		if (m_gachaPanel.activeSelf) {
			m_gachaPanel.SetActive (false);
		}
	}

	public void CloseGachaPanel() {
		m_gachaPanel.SetActive (false);
	}
}
