/*
 * Shop cell for one gem product. SetGemCellData must be called before Start, which fills the icon,
 * name and price from m_gemCell. BuyGem passes the product code to the m_method delegate, which
 * must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopGemCell : MonoBehaviour {
  public delegate void method (string code);

  public method m_method;
  public GemCell m_gemCell;

  public Image m_iconImage;
  public Text m_nameText;
  public Text m_cashText;

  void Start () {
    // The icon is loaded from Resources under Images/ShopUi by the cell's image name.
    m_iconImage.sprite = Resources.Load<Sprite> ("Images/ShopUi/"+m_gemCell.m_img);
    m_nameText.text = m_gemCell.m_name;
    m_cashText.text = m_gemCell.m_cash.ToString();
  }

  public void SetGemCellData (GemCell gemCell) {
    m_gemCell = gemCell;
  }

  public void BuyGem () {
    // 사운드
    Singleton<SoundManager>.Instance.playOneShot ("EFFECT", "eff_btn");

    string code = m_gemCell.m_code;
    m_method (code);
  }
}
