/*
 * Fills a gear detail panel from one GearMng.GearData. It spawns a gear card under PanelInfo,
 * writes the name, stat and description labels, and then either shows the action buttons or hides
 * them. InitControl or InitSimply must run first, because they look up the child transforms that
 * every other method uses. InitControl shows the button row with the taller background, while
 * InitSimply hides it and uses the shorter one. Button clicks reach this object through
 * UIButtonMessage components, and each action handler opens the gear manage panel on its own tab.
 */
using UnityEngine;
using TooEncryption;
using ICSharpCode.SharpZipLib.GZip;

public class PanelGearDetail : MonoBehaviour {
    
    Transform m_PanelBack;
    Transform m_PanelButton;
    Transform m_PanelInfo;

    GearMng.GearData m_GearTable;

    UIButton m_BtnGrow;
    UIButton m_BtnEnchant;
    UIButton m_BtnEvolution;

    /// <summary>
    /// Set only through the two-argument InitControl. When true, the button row is hidden, its
    /// buttons are disabled and the background height is replaced with m_fVenture.
    /// </summary>
    bool m_bVenture;
    float m_fVenture = 580f;

    /// <summary>
    /// Applied to both x and y of the card's Name child after the card is created.
    /// </summary>
    int m_wordScale = 16;

    /// <summary>
    /// Background scale used while the button row is visible; the second, shorter one is used when
    /// it is hidden.
    /// </summary>
    Vector3 m_Back_Scale_1 = new Vector3(740, 940, 1);
    Vector3 m_Back_Scale_2 = new Vector3(740, 840, 1);

    public void InitControl(GearMng.GearData table, bool bVenture)
    {
        // Must be set before the other overload runs, since SetButton and the venture branch both
        // read it.
        m_bVenture = bVenture;
        InitControl(table);
    }

    public void InitControl(GearMng.GearData table)
    {
        m_GearTable = table;

        m_PanelBack = transform.FindChild("PanelBack");
        m_PanelButton = transform.FindChild("PanelButton");
        m_PanelInfo = transform.FindChild("PanelInfo");

        SetGearData();
        ShowButton();
        SetButton();

        // Runs after ShowButton, so in venture mode the y scale of 940 is overwritten with 580 (x
        // stays 740), and the button row ShowButton just activated is turned off again.
        if (m_bVenture)
        {
            Vector3 scale = transform.FindChild("PanelBack").FindChild("Background").localScale;
            scale.y = m_fVenture;
            transform.FindChild("PanelBack").FindChild("Background").localScale = scale;
            m_PanelButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Never calls SetButton, so the button fields stay unset and m_bVenture keeps any value set
    /// earlier.
    /// </summary>
    public void InitSimply(GearMng.GearData table)
    {
        m_GearTable = table;

        m_PanelBack = transform.FindChild("PanelBack");
        m_PanelButton = transform.FindChild("PanelButton");
        m_PanelInfo = transform.FindChild("PanelInfo");

        SetGearData();
        HideButton();
    }

    void ShowButton()
    {
        m_PanelButton.gameObject.SetActive(true);
        m_PanelBack.FindChild("Background").localScale = m_Back_Scale_1;
    }

    void HideButton()
    {
        m_PanelButton.gameObject.SetActive(false);
        m_PanelBack.FindChild("Background").localScale = m_Back_Scale_2;
    }

    void SetGearData()
    {
        // The card prefab comes from UIMng.SELF.GearCardObject and is given the same gear data
        // this panel shows.
        Transform cardOb = m_PanelInfo.GetComponent<PrefabMaker>().AddUIEx(UIMng.SELF.GearCardObject);
        cardOb.GetComponent<GearCard>().SetCardData(m_GearTable);

        Vector3 temp = cardOb.FindChild("Name").localScale;
        temp.x = m_wordScale;
        temp.y = m_wordScale;
        cardOb.FindChild("Name").localScale = temp;

        m_PanelInfo.FindChild("Label_GearName").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_GearTable.GetGearGradeColorTag(), m_GearTable.m_GearXML.strName);
        m_PanelInfo.FindChild("Label_GearName").GetComponent<UILabel>().effectColor = HeroMng.GetInstance().GetOutLineColor((int)m_GearTable.m_GearXML.GearGrade);
        m_PanelInfo.FindChild("Label_Stat1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1006);        
        m_PanelInfo.FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_GearTable.GetAtkPower());

        m_PanelInfo.FindChild("Label_Stat2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1869);
        m_PanelInfo.FindChild("Label_Stat3").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1685);
        m_PanelInfo.FindChild("Label_Stat4").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1686);

        // Level text is built from iLvShow, a slash and nEndLv.
        m_PanelInfo.FindChild("Label_Value1").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_GearTable.iLvShow, "/", m_GearTable.m_GearXML.nEndLv);
        // The int cast truncates toward zero, so a damage value of 123.9 shows as 123; critical is
        // handled the same way.
        m_PanelInfo.FindChild("Label_Value2").GetComponent<UILabel>().text = ((int)(m_GearTable.fDamageShow)).ToString();
        m_PanelInfo.FindChild("Label_Value3").GetComponent<UILabel>().text = ((int)(m_GearTable.fCriticalShow)).ToString();
        m_PanelInfo.FindChild("Label_Value4").GetComponent<UILabel>().text = m_GearTable.GetGearAttackSpeed();

        transform.FindChild("PanelGearDescription").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_GearTable.m_GearXML.strDefault, m_GearTable.m_GearXML.strAdvance);
        transform.FindChild("PanelGearDescription").FindChild("Label_State").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5043);
    }

    void SetButton()
    {
        m_BtnGrow = m_PanelButton.FindChild("Button_LvUp").GetComponent<UIButton>();
        m_BtnEnchant = m_PanelButton.FindChild("Button_Enchant").GetComponent<UIButton>();
        m_BtnEvolution = m_PanelButton.FindChild("Button_Evolution").GetComponent<UIButton>();

        // In venture mode the buttons stay in place but cannot be pressed. Otherwise each button
        // is shown or hidden depending on whether the current player can use that feature.
        if (m_bVenture)
        {
            m_BtnGrow.isEnabled = false;
            m_BtnEnchant.isEnabled = false;
            m_BtnEvolution.isEnabled = false;
        }
        else
        {
            m_BtnGrow.gameObject.SetActive(PlayerData.CURRENTPLAYER.IsGearLvUpAble());
            m_BtnEnchant.gameObject.SetActive(PlayerData.CURRENTPLAYER.IsEnchantAble());
            m_BtnEvolution.gameObject.SetActive(PlayerData.CURRENTPLAYER.IsEvolutionAble());
        }

        // Points each button's UIButtonMessage at this object so that its click message is handled
        // here.
        m_PanelBack.FindChild("Button_Back").GetComponent<UIButtonMessage>().target = gameObject;
        m_BtnEnchant.GetComponent<UIButtonMessage>().target = gameObject;
        m_BtnGrow.GetComponent<UIButtonMessage>().target = gameObject;
        m_BtnEvolution.GetComponent<UIButtonMessage>().target = gameObject;

        m_PanelButton.FindChild("Button_LvUp").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1141);
        m_PanelButton.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1859);
        m_PanelButton.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1370);
    }

    void OnLevelUp()
    {
        // Both gear panels are hidden before the manage panel opens on the level tab, with the
        // same gear data and DETAIL as the call type.
        UIMng.SELF.HideGearInfo();
        UIMng.SELF.HideGearDetail();
        UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.LEVEL, m_GearTable, PanelGearManage.CALL_TYPE.DETAIL);
    }

    void OnEnchant()
    {
        UIMng.SELF.HideGearInfo();
        UIMng.SELF.HideGearDetail();
        UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.ENCHANT, m_GearTable, PanelGearManage.CALL_TYPE.DETAIL);
    }

    void OnEvolution()
    {
        UIMng.SELF.HideGearInfo();
        UIMng.SELF.HideGearDetail();
        UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.EVOLUTION, m_GearTable, PanelGearManage.CALL_TYPE.DETAIL);
    }

    void OnBack()
    {
        // Closes only the detail panel; unlike the action handlers, it leaves the gear info panel
        // open.
        UIMng.SELF.HideGearDetail();
    }

    public void RefreshData()
    {
    }
}
