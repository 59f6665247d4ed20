/*
 * Fills the gacha result card from AppData.m_gachaGhostCell each time it is enabled, restarting
 * the explosion particles first. It also hands out the duplicate-part gem refund through the
 * scene's Stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaResult : MonoBehaviour {

    [SerializeField]
    public GameObject m_newLabel;
    [SerializeField]
    public Image m_pImage;
    [SerializeField]
    public Text m_typeText;
    [SerializeField]
    public Text m_nameText;
    [SerializeField]
    public Text m_buyText;
    [SerializeField]
    public Text m_payBackText;

    [SerializeField]
    public Text m_gemText;

    [SerializeField]
    public  GameObject m_gachaParticleExplosionEffect;

    AppData m_appData;

    void Awake()
    {
        m_appData = Singleton<AppData>.Instance;
    }

    void SetData()
    {
        GhostCell ghostCell = m_appData.m_gachaGhostCell;
        // The sprite comes from Resources under Images/Game/ plus the ghost's m_img.
        m_pImage.sprite= Resources.Load<Sprite>("Images/Game/" + ghostCell.m_img);
        // Legend is wrapped in red and Rare in blue rich-text colour tags, and any other type is
        // shown as it is.
        if (ghostCell.m_type.Equals("Legend"))
        {
            m_typeText.text = "<color=#FF0000>" + ghostCell.m_type + "</color>";
        }else  if (ghostCell.m_type.Equals("Rare"))
        {
            m_typeText.text = "<color=#0054FF>" + ghostCell.m_type + "</color>";
        }
        else
        {
            m_typeText.text =  ghostCell.m_type ;
        }
        
        m_nameText.text = ghostCell.m_name;

        // Shows parts owned over parts needed, for example buy 3 and parts 5 gives "(3/5)" with
        // the 3 in gold.
        m_buyText.text ="(<color=#FFD131FF>" + ghostCell.m_buy +"</color>/"+ ghostCell.m_parts + ")";
        
        // For example, buy 5, parts 5 and m_first 1 shows NEW, while index 0 never shows it.
        if (ghostCell.m_index != 0 && ghostCell.m_buy >= ghostCell.m_parts && ghostCell.m_first == 1)
        {
            m_newLabel.SetActive(true);
        }
        else
        {
            m_newLabel.SetActive(false);
        }

        

        // Only a draw past completion refunds gems, for example buy 6 of parts 5, and buy equal to
        // parts gives nothing. The Stage is looked up by the object name "Stage".
        if (ghostCell.m_buy > ghostCell.m_parts)
        {
            m_payBackText.gameObject.SetActive(true);
            int mLanguage = m_appData.GetLanguage();
            string payBackString = mLanguage == 0 ? "이미 완성한 부품을 얻었을 경우 \n10젬을 반환합니다." : "Already completed? Cashback 10Gems.";
            
            m_payBackText.text = payBackString;
            Stage stage = GameObject.Find("Stage").transform.GetComponent<Stage>();
            stage.SetGem(AppData.GACHA_BACK_GEM);
        }else
        {
            m_payBackText.gameObject.SetActive(false);
        }
        
        // The gem total is read last, after any refund call above.
        m_gemText.text = m_appData.GetGem().ToString();
    }

    void OnEnable()
    {
        // Switching the effect off and then on restarts it, even if it was still active.
        m_gachaParticleExplosionEffect.SetActive(false);
        m_gachaParticleExplosionEffect.SetActive(true);
        SetData();
    }
}
