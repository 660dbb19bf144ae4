/*
 * Shows and destroys the pop-up panels that tell the player something is lacking or full.
 * ShowNotEnough maps each NotEnough value to one of six panel paths plus a CALL_TYPE for that
 * panel. Each Show method asks UIMng for the panel by path, creates and initialises it if none is
 * found, or else just reactivates it. UIMng owns the panel objects, and this class keeps no state
 * besides its singleton.
 */
using UnityEngine;

//缺少道具时的UI管理
public class NotEnoughUIMng
{
    /// <summary>
    /// Asset paths of the six panels; each one is used both to create its panel and to look it up
    /// again afterwards.
    /// </summary>
    private const string PANEL_CHIP_NOT_ENOUGH = "@AssetUI/NotEnoughTips/PanelChipNotEnough";
    private const string PANEL_LUCK_NOT_ENOUGH = "@AssetUI/NotEnoughTips/PanelLuckNotEnough";
    private const string PANEL_RESOURCE_NOT_ENOUGH = "@AssetUI/NotEnoughTips/PanelResourceNotEnough";
    private const string PANEL_BP_NOT_ENOUGH = "@AssetUI/NotEnoughTips/PanelBpNotEnough";
    private const string PANEL_MOBILITY_NOT_ENOUGH = "@AssetUI/NotEnoughTips/PanelMobilityNotEnough";
    private const string PANEL_HERO_FULL_TIPS = "@AssetUI/NotEnoughTips/PanelHeroFullTips";

    /// <summary>
    /// Several values share one panel and differ only in the CALL_TYPE passed to it; for example,
    /// Soul and Part both open the chip panel.
    /// </summary>
    public enum NotEnough
    {
        Soul,//魂珠
        Part,//零件
        Enchant_Luck,//炒作场次
        Skill_Luck,//专精次数
        Gold,//金钱
        Food,//粮食
		BP,//BP
        Stamina,//体力
        Mobility,
        HeroNum,
        GearNum//装备空间
    }

    public NotEnoughUIMng() { }

    static NotEnoughUIMng instance;
    /// <summary>
    /// Creates the shared instance lazily on first access.
    /// </summary>
    public static NotEnoughUIMng SELF
    {
        get
        {
            if (instance == null)
            {
                instance = new NotEnoughUIMng();
            }
            return instance;
        }
    }

    /// <summary>
    /// Each read asks UIMng again instead of keeping a reference, so Show and Destroy act on
    /// whatever UIMng holds for this path now; the five properties below work the same way.
    /// </summary>
    GameObject m_ChipNotEnough
    {
        get { return UIMng.SELF.GetUI(PANEL_CHIP_NOT_ENOUGH); }
    }

    GameObject m_LuckNotEnough
    {
        get { return UIMng.SELF.GetUI(PANEL_LUCK_NOT_ENOUGH); }
    }

    GameObject m_ResourceNotEnough
    {
        get { return UIMng.SELF.GetUI(PANEL_RESOURCE_NOT_ENOUGH); }
    }

    GameObject m_BpNotEnough
    {
        get { return UIMng.SELF.GetUI(PANEL_BP_NOT_ENOUGH); }
    }

    GameObject m_MobilityNotEnough
    {
        get { return UIMng.SELF.GetUI(PANEL_MOBILITY_NOT_ENOUGH); }
    }

    GameObject m_HeroFullTips
    {
        get { return UIMng.SELF.GetUI(PANEL_HERO_FULL_TIPS); }
    }

    /// <summary>
    /// Routes a reported lack to its panel; for example, GearNum opens the hero-full panel with
    /// CALL_TYPE.Gear.
    /// </summary>
    public void ShowNotEnough(NotEnough type)
    {
        switch (type)
        {
            case NotEnough.Soul:
                ShowChipNotEnough(PanelChipNotEnough.CALL_TYPE.Hero);
                break;
            case NotEnough.Part:
                ShowChipNotEnough(PanelChipNotEnough.CALL_TYPE.Gear);
                break;
            case NotEnough.Enchant_Luck:
                ShowLuckNotEnough(PanelLuckNotEnough.CALL_TYPE.Enchant);
                break;
            case NotEnough.Skill_Luck:
                ShowLuckNotEnough(PanelLuckNotEnough.CALL_TYPE.Skill);
                break;
            case NotEnough.Gold:
                ShowResourceNotEnough(PanelResourceNotEnough.CALL_TYPE.Gold);
                break;
            case NotEnough.Food:
                ShowResourceNotEnough(PanelResourceNotEnough.CALL_TYPE.Food);
                break;
			case NotEnough.BP:
				ShowBpNotEnough();
				break;
            case NotEnough.Stamina:
                ShowMobilityNotEnough(PanelMobilityNotEnough.CALL_TYPE.Stamina);
                break;
            case NotEnough.Mobility:
                ShowMobilityNotEnough(PanelMobilityNotEnough.CALL_TYPE.Mobility);
                break;
            case NotEnough.HeroNum:
                ShowHeroFullTips(PanelHeroFullTips.CALL_TYPE.Hero);
                break;
            case NotEnough.GearNum:
                ShowHeroFullTips(PanelHeroFullTips.CALL_TYPE.Gear);
                break;
            // Values outside the declared members, such as a cast integer, show nothing.
            default:
                break;
        }
    }

    /// <summary>
    /// Unity's GameObject bool test is false for null and for destroyed objects, so either case
    /// creates the panel. Init runs only right after creation; an existing panel is only
    /// reactivated, so its earlier type stays in place.
    /// </summary>
    public void ShowChipNotEnough(PanelChipNotEnough.CALL_TYPE type)
    {
        if (!m_ChipNotEnough)
        {
            UIMng.SELF.CreateUI(PANEL_CHIP_NOT_ENOUGH, true);
            // Reads the property again after CreateUI, so UIMng must already return the new panel
            // under this path.
            m_ChipNotEnough.GetComponent<PanelChipNotEnough>().Init(type);
        }
        else
        {
            m_ChipNotEnough.SetActive(true);
        }
    }

    /// <summary>
    /// PanelChipNotEnough and PanelBpNotEnough call their Destroy methods from their own close
    /// handlers.
    /// </summary>
    public void DestroyChipNotEnough()
    {
        UIMng.SELF.DestroyUI(m_ChipNotEnough, true);
    }

    public void ShowLuckNotEnough(PanelLuckNotEnough.CALL_TYPE type)
    {
        if (!m_LuckNotEnough)
        {
            UIMng.SELF.CreateUI(PANEL_LUCK_NOT_ENOUGH, true);
            m_LuckNotEnough.GetComponent<PanelLuckNotEnough>().Init(type);
        }
        else
        {
            m_LuckNotEnough.SetActive(true);
        }
    }

    public void DestroyLuckNotEnough()
    {
        UIMng.SELF.DestroyUI(m_LuckNotEnough, true);
    }

    public void ShowResourceNotEnough(PanelResourceNotEnough.CALL_TYPE type)
    {
        if (!m_ResourceNotEnough)
        {
            UIMng.SELF.CreateUI(PANEL_RESOURCE_NOT_ENOUGH, true);
            m_ResourceNotEnough.GetComponent<PanelResourceNotEnough>().Init(type);
        }
        else
        {
            m_ResourceNotEnough.SetActive(true);
        }
    }

    public void DestroyResourceNotEnough()
    {
        UIMng.SELF.DestroyUI(m_ResourceNotEnough, true);
    }

	/// <summary>
	/// Init takes no argument here, since BP has only one case.
	/// </summary>
	public void ShowBpNotEnough ()
	{
		if(!m_BpNotEnough)
		{
			UIMng.SELF.CreateUI (PANEL_BP_NOT_ENOUGH, true);
			m_BpNotEnough.GetComponent<PanelBpNotEnough>().Init();
		}
		else
		{
			m_BpNotEnough.SetActive(true);
		}
	}

	public void DestroyBpNotEnough()
	{
		UIMng.SELF.DestroyUI(m_BpNotEnough, true);
	}

    public void ShowMobilityNotEnough(PanelMobilityNotEnough.CALL_TYPE type)
    {
        if (!m_MobilityNotEnough)
        {
            UIMng.SELF.CreateUI(PANEL_MOBILITY_NOT_ENOUGH, true);
            m_MobilityNotEnough.GetComponent<PanelMobilityNotEnough>().Init(type);
        }
        else
        {
            m_MobilityNotEnough.SetActive(true);
        }
    }

    public void DestroyMobilityNotEnough()
    {
        UIMng.SELF.DestroyUI(m_MobilityNotEnough, true);
    }

    /// <summary>
    /// Serves both HeroNum and GearNum, which it tells apart by CALL_TYPE.
    /// </summary>
    public void ShowHeroFullTips(PanelHeroFullTips.CALL_TYPE type)
    {
        if (!m_HeroFullTips)
        {
            UIMng.SELF.CreateUI(PANEL_HERO_FULL_TIPS, true);
            m_HeroFullTips.GetComponent<PanelHeroFullTips>().Init(type);
        }
        else
        {
            m_HeroFullTips.SetActive(true);
        }
    }

    public void DestroyHeroFullTips()
    {
        UIMng.SELF.DestroyUI(m_HeroFullTips, true);
    }
}
