/*
 * Writes the gacha gem price, AppData.GACHA_GEM, into its label at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaCell : MonoBehaviour {

    public Text m_gemCostText;

    void Start()
    {
        m_gemCostText.text = AppData.GACHA_GEM.ToString();
    }

    

}
