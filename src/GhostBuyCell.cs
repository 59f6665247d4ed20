/*
 * One entry in the shop's list of ghosts. ShopPanel hands it the data and itself through
 * SetGemCellData, and MakeCell draws the NEW label, button state, icon, animation, name, rarity
 * colour and skill at Start and on every enable. Pressing the button on a ghost whose parts are
 * complete selects it: the first entry in the panel marked in use is cleared and redrawn, this
 * ghost is marked in use and no longer new, the panel refreshes and AppData saves.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities.Animation;

public class GhostBuyCell : MonoBehaviour {

    /// <summary>
    /// UseItem and ReSetUse change this object's m_use and m_first in place, before
    /// AppData.SavedData runs.
    /// </summary>
    public GhostCell m_ghostCell;
    public Image m_iconImage; 
    public Text m_nameText;
    public Text m_type;
    public Text m_skill;


    public GameObject m_newLabel;

    public SpriteUiAnimation m_ghostAni;

    public Image m_btnImage;
    public Text m_btnText;

    

    public GameObject m_gemImage;

    ShopPanel m_shopPanel;

    Color m_rootColor;

    AppData m_appData;
    bool m_isFist = false;


    void Awake()
    {
        m_appData = Singleton<AppData>.Instance;
        // The original button colour is kept, before OnEnable's MakeCell can change it, so an
        // owned but unselected entry can get it back after it was green.
        m_rootColor = m_btnImage.color;
    }

    void Start()
    {
        MakeCell();
    }

    public void SetGemCellData(GhostCell ghostCell , ShopPanel shopPanel)
    {
        m_ghostCell = ghostCell;
        m_shopPanel = shopPanel;
    }

	public  void MakeCell()
    {
        // OnEnable can run before SetGemCellData has given data; in that case nothing is drawn,
        // and a later call draws the entry.
        if (m_ghostCell == null) return;
        
        // For index 0 the NEW label is never changed and keeps its previous state.
        if (m_ghostCell.m_index != 0)
        {
            if (m_ghostCell.m_first == 1)
            {
                m_newLabel.SetActive(true);
            }
            else
            {
                m_newLabel.SetActive(false);
            }
        }


        // There are three button states. In use shows a green SELECT with no gem icon. Complete
        // but unused shows SELECT in the original colour. Otherwise the text shows progress such
        // as "(2/5)", and the colour and gem icon stay as they were.
        int ghostCnt = m_ghostCell.m_buy;

        
            //사용중
		if (m_ghostCell.m_use == 1) {
                m_btnImage.color = Color.green;
                m_btnText.text = "SELECT";
                m_gemImage.SetActive(false);
		} else {
                 if (ghostCnt >= m_ghostCell.m_parts)
                {
                    m_btnImage.color = m_rootColor;
                    m_btnText.text = "SELECT";
                    m_gemImage.SetActive(false);
                }else
                {
                    m_btnText.text = "(" + ghostCnt + "/"+ m_ghostCell.m_parts + ")";
                }

                

            }
        

        m_iconImage.sprite = Resources.Load<Sprite>("Images/Game/"+m_ghostCell.m_img);
        // The animation is chosen by the ghost's index as a string.
        m_ghostAni.ChangePlaying(m_ghostCell.m_index.ToString());


        m_nameText.text =   m_ghostCell.m_name;

        if (m_ghostCell.m_type.Equals("Legend"))
        {
            m_type.text = "<color=#FF0000>" + m_ghostCell.m_type + "</color>";
        }else  if (m_ghostCell.m_type.Equals("Rare"))
        {
            m_type.text = "<color=#0054FF>" + m_ghostCell.m_type + "</color>";
        }else
        {
            m_type.text = m_ghostCell.m_type;
        }

        // The skill text is set only for a positive point, for example "skill+2"; otherwise the
        // label keeps its earlier text.
        if (m_ghostCell.m_point > 0)
        {
            m_skill.text = m_ghostCell.m_skill + "+" + m_ghostCell.m_point;
        }
        
        
    }

    public void SetBuyCell()
    {
        Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_btn");
        // For a ghost that is not complete, pressing only plays the click sound.
        if (m_ghostCell.m_buy >= m_ghostCell.m_parts)
        {
            UseItem();
        }
    }

    void ClosePop()
    {
        Singleton<SoundManager>.Instance.playOneShot("EFFECT", "eff_btn");
    }

    void UseItem()
    {
        // The earlier selection is cleared first, so the old entry is redrawn without its green
        // state before this one is marked.
        ReSetUse();

        m_ghostCell.m_use = 1;
        m_ghostCell.m_first = 0;
        m_shopPanel.Refresh();

        m_appData.SavedData();
    }

    void ReSetUse()
    {
        // Stops at the first entry found in use, so only that one is reset.
        for (int i = 0; i < m_shopPanel.m_ghostArr.Count; i++)
        {
            GhostBuyCell ghostBuyCell = m_shopPanel.m_ghostArr[i] as GhostBuyCell;
            if (ghostBuyCell.m_ghostCell.m_use == 1)
            {
                ghostBuyCell.m_ghostCell.m_use = 0;
                // The redraw brings the cleared entry's button back to its original colour.
                ghostBuyCell.MakeCell();
                break;
            }
        }
    }

    void OnEnable()
    {
        MakeCell();
    }
}
