/*
 * Drives a hero evolution panel that compares the chosen hero with its predicted evolved form,
 * lists the heroes that can be used as material, and sends the evolution request. InitControl must
 * run first because it caches the child transforms, gold and food costs and protection item counts
 * that every later method reads. Then either ShowTopEvolutionNotice or SetHeroInfo fills the
 * panel, and SetHeroInfo rebuilds the material grid through ClearSlot and AddHeroSlotList. Grid
 * clicks lead into OnSelectSlot, which records m_SelectHandle. OnConfirm checks evolution state,
 * selection and resources before SendPacket builds CS_EVOLUTION from m_HeroData and
 * m_SelectHandle.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelHeroEvolution : MonoBehaviour
{
	private const int		ITEM_ID					= 50038;
	/// <summary>
	/// Gates every protection item path: when false, the UseItem panel is hidden, OnUseItem and
	/// ItemRecount return at once, and OnConfirm sends without asking.
	/// </summary>
	private bool			m_enableHeroProtection	= false;//영웅 보호
	/// <summary>
	/// Number of ITEM_ID the player holds, read from ShopTable in InitControl and again in
	/// ItemRecount.
	/// </summary>
	private int				m_ItemCount				= 0;
	/// <summary>
	/// Items needed for the user skill part; InitControl sets it to 0 when the hero has no user
	/// skill, and the required total is always this plus m_iHeroItemCost.
	/// </summary>
	private int				m_iUserItemCost			= 0;
	private int				m_iHeroItemCost			= 0;
	
	
    public GameObject m_HeroSlotPrefab;
    private HeroData m_HeroData;
    /// <summary>
    /// Predicted hero after evolution, built by GetGuessHero in SetHeroInfo and compared stat by
    /// stat against m_HeroData.
    /// </summary>
    private HeroData m_GuessData;
    /// <summary>
    /// Backing list for the material grid; the drag panel asks for entries by index, so it must
    /// hold exactly the GetEvolutionHeroList entries in the same order.
    /// </summary>
    private List<HeroData> m_SlotList = new List<HeroData>();
	
    private Transform m_PanelBack;
	private Transform m_PanelInfo;
	private Transform m_PanelItems;
	private Transform m_PanelResource;
	private Transform m_PanelStat;
	
	private Transform m_Grid;
	private UIDraggablePanel2 m_DragScript;
	/// <summary>
	/// Handle of the chosen material hero, or -1 when none is chosen; OnConfirm refuses to send
	/// while it is -1.
	/// </summary>
	private int m_SelectHandle = -1;
	
	/// <summary>
	/// Only x is read, as the base local x of the selection marker in OnSelectSlot.
	/// </summary>
	private Vector3 m_Vec = new Vector3(-250.0f, -33.0f, -30.0f);
	
	private Transform m_Select;
	
    /// <summary>
    /// Its active state is the protection toggle: OnUseItem flips it and SendPacket adds ITEM_ID to
    /// the request only while it is active.
    /// </summary>
    private GameObject m_Check;
    private UIButton m_Confirm;

	private GameObject m_noHeroMenu;
	
	//강화비용
	EvolutionCost m_Cost = new EvolutionCost();
	EvolutionCost m_VipCost = new EvolutionCost();
	
	/// <summary>
	/// noHeroMenu is kept only when non-null, so an earlier menu survives a later call that passes
	/// null.
	/// </summary>
	public void InitControl(HeroData table, GameObject noHeroMenu)
	{
		m_HeroData = table;

		if( noHeroMenu != null )
		{
			m_noHeroMenu = noHeroMenu;
		}

		m_ItemCount = ShopTable.GetInstance().GetItemCount(ITEM_ID);
		
		m_PanelBack 		= transform.FindChild("PanelBack");
		m_PanelInfo 		= transform.FindChild("PanelInfo");
		m_PanelItems 		= transform.FindChild("PanelItems");
		m_PanelResource		= transform.FindChild("PanelResource");
		// Data sits under PanelInfo, so m_PanelInfo must be found before this line.
		m_PanelStat 		= m_PanelInfo.FindChild("Data");
		
		m_Confirm			= m_PanelResource.FindChild("Button_Confirm").GetComponent<UIButton>();
		
		m_Grid				= m_PanelItems.FindChild("Grid");
		m_DragScript		= m_PanelItems.GetComponent<UIDraggablePanel2>();
		m_Select			= m_PanelItems.FindChild("SelectObject");
		m_Check 			= m_PanelResource.FindChild("UseItem").FindChild("Sprite_Check").gameObject;
		// Starts unchecked, so a fresh panel sends no protection item unless the player toggles
		// it.
		m_Check.SetActive(false);//true면 보호를 하는것임.
		
		//진화 기본비용 set
		if(m_HeroData.iUserSkillID != 0)
		{
			m_iUserItemCost = HeroMng.GetInstance().GetEvolItemCost(m_HeroData.iUserSkillLv, true);
			m_iHeroItemCost = HeroMng.GetInstance().GetEvolItemCost(m_HeroData.iSkillLv, false);
		}
		else
		{
			m_iUserItemCost = 0;
			m_iHeroItemCost = HeroMng.GetInstance().GetEvolItemCost(m_HeroData.iSkillLv, false);
		}


		//protect item point
		if(!m_enableHeroProtection)
		{
			Util.CustomLog("tester> m_PanelResource   hero________________________________ false");
			m_PanelResource.FindChild("UseItem").gameObject.SetActive(false);
		}
		
		// SetButton runs before any Show or Set method so the Confirm and UseItem buttons send
		// their messages to this component.
		SetStaticLabel();
		SetButton();
		// ShowTopEvolutionNotice hides the arrows, the after card and the before/after labels, so
		// they are turned back on here each time the panel is initialised.
		m_PanelStat.FindChild("Arrow").gameObject.SetActive(true);
		m_PanelInfo.FindChild("PanelAfterCard").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Label_Before").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Label_After").gameObject.SetActive(true);

		if( table.IsMaxEvolution() )
		{
			ShowTopEvolutionNotice(table);
		}
		else
		{
			// Without usable material heroes it returns early, so the panel keeps its static
			// labels but no hero data or grid is filled.
			if ( !PlayerData.CURRENTPLAYER.IsEvolutionAble() )
			{
				//재료영웅이 있어야 합니다.
				MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(1993, ConstValueTable.GetInstance().GetEvolutionLevel().ToString()) );
				return;
			}
			SetHeroInfo(m_HeroData);
		}
	}
	//================================================================================
	//
	//	각종 컨트롤 세팅 함수
	//
	//================================================================================
	private void SetStaticLabel()//수치 금액 변동 안되는 하드 라벨 스트링테이블 연결
	{
		m_PanelBack.FindChild("Label_Condition").GetComponent<UILabel>().text 					= StringMng.GetInstance().Get(1372);
		m_PanelResource.FindChild("Button_Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1370);
		m_PanelInfo.FindChild("Label_Before").GetComponent<UILabel>().text 						= StringMng.GetInstance().Get(1872);
		m_PanelInfo.FindChild("Label_After").GetComponent<UILabel>().text 						= StringMng.GetInstance().Get(1873);
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat0").GetComponent<UILabel>().text	 	= StringMng.GetInstance().Get(1006);
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat1").GetComponent<UILabel>().text	 	= StringMng.GetInstance().Get(1680);
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat2").GetComponent<UILabel>().text 		= StringMng.GetInstance().Get(1681);
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat3").GetComponent<UILabel>().text 		= StringMng.GetInstance().Get(1683);
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat4").GetComponent<UILabel>().text 		= StringMng.GetInstance().Get(1685);
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat5").GetComponent<UILabel>().text 		= StringMng.GetInstance().Get(1687);
	}
	//================================================================================
	//
	//	영웅 진화재료 리스트 액세스 및 레이아웃
	//
	//================================================================================
	private void ClearSlot()
	{
		m_SlotList.Clear();
	}		
	public void AddHeroSlotList()
	{
		foreach (HeroData Item in m_HeroData.GetEvolutionHeroList())
		{
			m_SlotList.Add(Item);
		}
		// The count passed here and the list filled above come from the same call, keeping grid
		// indexes within m_SlotList.
		m_DragScript.Init(m_HeroData.GetEvolutionHeroList().Count, SetGridData);
		m_DragScript.RestorePosition();
		// If no slot set m_SelectHandle, OnSelectSlot gets -1 and shows the no-hero menu instead
		// of the marker.
		OnSelectSlot(m_SelectHandle);
	}
	private void SetGridData(UIListItem item, int index)
	{
		// Callback the drag panel uses to fill the grid item at index from m_SlotList.
		SetHeroSlot(item.Target.transform, m_SlotList[index]);
	}
	private void SetHeroSlot(Transform prefab, HeroData table)
	{
		// The object is named after the hero handle so OnSelectSlot can find it in m_Grid with
		// FindChild(handle.ToString()).
		prefab.name = table.iHandle.ToString();
		prefab.GetComponent<HeroCard>().SetCardData(table, CARD_TYPE.BUTTON);
		prefab.GetComponent<UIButtonMessage>().enabled = true;
		prefab.GetComponent<UIButtonMessage>().target = prefab.gameObject;
		prefab.GetComponent<UIButtonMessage>().functionName = "OnSelectAtEvolution";
		// The first slot filled while nothing is selected becomes the default selection;
		// ResetPanel puts -1 back so this runs again.
		if (m_SelectHandle == -1)
		{
			m_SelectHandle = table.iHandle;
		}	
	}		
	//================================================================================
	//
	//	변수 상태 세팅 함수
	//
	//================================================================================
	private void HideNotice()
	{
		m_PanelInfo.FindChild("Label_Notice").gameObject.SetActive(false);
		m_Select.gameObject.SetActive(true);
		m_PanelItems.gameObject.SetActive(true);
	}		
	private void ShowLimitNotice()
	{
		//진화할 수 있는 영웅이 없습니다.
		m_Select.gameObject.SetActive(false);
		m_PanelItems.gameObject.SetActive(false);
		m_PanelInfo.FindChild("Label_Notice").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Label_Notice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1881);
	}		
	private void ShowMaxNotice()
	{
		//최고 진화단계 초과
		m_Select.gameObject.SetActive(false);
		m_PanelItems.gameObject.SetActive(false);
		m_PanelInfo.FindChild("Label_Notice").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Label_Notice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(7008);
	}		
	//================================================================================
	//
	//	강화될 영웅 변수 상태 및 정보 갱신
	//
	//================================================================================
	public void SetHeroInfo(HeroData table)
	{
		m_PanelInfo.FindChild("Label_MaxValue").gameObject.SetActive(false);
		
		HideNotice();
		
		int iCurrentVipLevel = VipMng.GetInstance().GetCurrentVipLevel();
		int iNextVipLevel = VipMng.GetInstance().GetNextVipLevel(VipMng.PRIVILEGE.EVOLUTION);
		
		m_HeroData = table;
		// The guess is built from the hero's evolution id in its xml, keeping the current level
		// and the skill ids.
		m_GuessData = HeroMng.GetInstance().GetGuessHero(m_HeroData.GetHeroXml().iEvolutionID, m_HeroData.iLV, 0, m_HeroData.iSkillID, 1, m_HeroData.iUserSkillID, 1);
		
		m_Cost = HeroMng.GetInstance().GetEvolutionCost(m_HeroData.GetHeroXml().Hero_Grade.ToString());
		
		//VIP 할인
		m_VipCost.Gold = Util.GetInstance().FloatToInt( (float)m_Cost.Gold * VipTable.GetInstance().GetEvolutionDiscount(iCurrentVipLevel));
		m_VipCost.Food = Util.GetInstance().FloatToInt( (float)m_Cost.Food * VipTable.GetInstance().GetEvolutionDiscount(iCurrentVipLevel));
		//카드 정보 갱신
		m_PanelInfo.FindChild("PanelBeforeCard").GetComponent<HeroCardMaker>().showCard(m_HeroData);
		Util.CustomLog("------------------------------> m_PanelInfo.FindChild(PanelBeforeCard).GetComponent<HeroCardMaker>"+ m_HeroData);
		m_PanelInfo.FindChild("PanelBeforeCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_HeroData.GetHeroAtkPower());
		m_PanelInfo.FindChild("PanelAfterCard").GetComponent<HeroCardMaker>().showCard(m_GuessData);
		//비용 정보 갱신
		if (m_VipCost.Gold > PlayerData.CURRENTPLAYER.Gold)
		{
			m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}
		if (m_VipCost.Food > PlayerData.CURRENTPLAYER.Food)
		{
			m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}
		// Text reads held/cost, such as 12,000/9,000 when the number format adds separators.
		m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/", Util.GetInstance().GetNumberFormat(m_VipCost.Gold) );
		m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/", Util.GetInstance().GetNumberFormat(m_VipCost.Food) );
			
		//비용 최대값표시
		if(iNextVipLevel == -1)
		{
			m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
		}
		else
		{
			m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(true);
			m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipLevel").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5034, iNextVipLevel.ToString());
			m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipGoldCost").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(Util.GetInstance().FloatToInt( (float)m_Cost.Gold * VipTable.GetInstance().GetEnchantDiscount(iNextVipLevel)));
			m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipFoodCost").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(Util.GetInstance().FloatToInt( (float)m_Cost.Food * VipTable.GetInstance().GetEnchantDiscount(iNextVipLevel)));			
		}
		//보호zone
		if(m_enableHeroProtection)
		{
			// The count turns red when it is at or below the required total.
			if( m_ItemCount <= (m_iUserItemCost + m_iHeroItemCost))
			{
				m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color = Color.red;
			}
			else
			{
				m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color = UIMng.ENABLE_GREEN_COLOR;
			}
			//아이템보유량/아이템 비용
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2009, m_ItemCount.ToString(), (m_iUserItemCost + m_iHeroItemCost).ToString());
		}
		//영웅정보
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_HeroData.iLV, "/", m_HeroData.GetHeroXml().iMaxLv);
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text = ((int)m_HeroData.fMAXHP).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text = ((int)m_HeroData.fAP).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal3").GetComponent<UILabel>().text = m_HeroData.GetHeroDefense().ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal4").GetComponent<UILabel>().text = ((int)m_HeroData.fCriticalrating).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal5").GetComponent<UILabel>().text = m_HeroData.GetMoveSpeedDescription();
		if (m_HeroData.iLV.CompareTo(m_GuessData.iLV) == 0)
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text = string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow0").gameObject.SetActive(false);
		}
		else
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_HeroData.iLV, "/", m_HeroData.GetHeroXml().iMaxLv);
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow0").gameObject.SetActive(true);
		}
		
		if (m_HeroData.fMAXHP.CompareTo(m_GuessData.fMAXHP) == 0)
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text = string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow1").gameObject.SetActive(false);
		}
		else
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text = ((int)m_GuessData.fMAXHP).ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow1").gameObject.SetActive(true);
		}
		
		if (m_HeroData.GetHeroAtkPower() == m_GuessData.GetHeroAtkPower())
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text = string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow2").gameObject.SetActive(false);
				
		}
		else
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text = ((int)m_GuessData.fAP).ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow2").gameObject.SetActive(true);
		}
		if (m_HeroData.GetHeroDefense() == m_GuessData.GetHeroDefense())
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal3").GetComponent<UILabel>().text = string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow3").gameObject.SetActive(false);
		}
		else
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal3").GetComponent<UILabel>().text = m_GuessData.GetHeroDefense().ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow3").gameObject.SetActive(true);
		}
		
		// Critical rating and speed are compared after truncating to int, so changes smaller than
		// 1 count as equal.
		if ((int)m_HeroData.fCriticalrating == (int)m_GuessData.fCriticalrating)
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal4").GetComponent<UILabel>().text = string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow4").gameObject.SetActive(false);		
		}
		else
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal4").GetComponent<UILabel>().text = ((int)m_GuessData.fCriticalrating).ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow4").gameObject.SetActive(true);
		}
		
		if ((int)m_HeroData.fSpeed == (int)m_GuessData.fSpeed)
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal5").GetComponent<UILabel>().text = string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow5").gameObject.SetActive(false);					
		}
		else
		{
			// The speed is scaled by 1000 after adding 0.0005, so truncation rounds to the nearest
			// unit: 0.8 gives 800.5, which truncates to 800, and a float such as 0.7999999 also
			// gives 800.
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal5").GetComponent<UILabel>().text = ((int)((m_GuessData.fSpeed + 0.0005f) *1000.0f)).ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow5").gameObject.SetActive(true);
		}
			
		//override
		if(m_HeroData.GetHeroXml().Hero_Grade == HeroMng.HERO_GRADE.UR)//현재 가이방이면 강화할 수 없습니다.
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1202));
		}
		else if (! m_HeroData.IsEvolutionAble())
		{
			ShowLimitNotice();
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1881));
		}
		else
		{
			ClearSlot();
			AddHeroSlotList();
		}
	}

	/// <summary>
	/// Fills the panel for a hero already at its top stage: before stats only, undiscounted costs,
	/// a protection cost of 0, and the max notice.
	/// </summary>
	public void ShowTopEvolutionNotice(HeroData table)
	{
		m_HeroData = table;
		//카드 정보 갱신
		m_PanelInfo.FindChild("PanelBeforeCard").GetComponent<HeroCardMaker>().showCard(m_HeroData);
		m_PanelInfo.FindChild("PanelBeforeCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_HeroData.GetHeroAtkPower());
		// m_GuessData is not rebuilt here, so the after card gets whatever SetHeroInfo last left
		// in it, or null if it never ran.
		m_PanelInfo.FindChild("PanelAfterCard").GetComponent<HeroCardMaker>().showCard(m_GuessData);
		//비용 정보 갱신
		m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/", Util.GetInstance().GetNumberFormat(m_Cost.Gold) );
		m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/", Util.GetInstance().GetNumberFormat(m_Cost.Food) );
		//보호zone
		if(m_enableHeroProtection)
		{
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color = UIMng.ENABLE_GREEN_COLOR;
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2009, m_ItemCount.ToString(), 0.ToString());
		}
		//영웅정보
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_HeroData.iLV, "/", m_HeroData.GetHeroXml().iMaxLv);
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text = ((int)m_HeroData.fMAXHP).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text = ((int)m_HeroData.fAP).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal3").GetComponent<UILabel>().text = m_HeroData.GetHeroDefense().ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal4").GetComponent<UILabel>().text = ((int)m_HeroData.fCriticalrating).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal5").GetComponent<UILabel>().text = m_HeroData.GetMoveSpeedDescription();
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text = string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text = string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text = string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal3").GetComponent<UILabel>().text = string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal4").GetComponent<UILabel>().text = string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal5").GetComponent<UILabel>().text = string.Empty;
		//진화최대값표시
		m_PanelInfo.FindChild("Label_MaxValue").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Label_MaxValue").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5041);
		//화살표  영역 안보이게
		m_PanelStat.FindChild("Arrow").gameObject.SetActive(false);
		m_PanelInfo.FindChild("PanelAfterCard").gameObject.SetActive(false);
		m_PanelInfo.FindChild("Label_Before").gameObject.SetActive(false);
		m_PanelInfo.FindChild("Label_After").gameObject.SetActive(false);
		
		m_Select.gameObject.SetActive(false);//선택 이미지
		//vip 할인 안보이게
		m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
		//최고 진화 단계임. MaxNotice보이게
		ShowMaxNotice();
		// Stops the UseItem button from sending its message while the hero is at its top stage.
		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled = false;
	}
	
	/// <summary>
	/// Shows or hides the optional no-hero menu; it returns early when none was given to
	/// InitControl.
	/// </summary>
	private void showNoHeroMenu(bool show)
	{	
		if( m_noHeroMenu == null )
		{
			return;
		}

		if ( m_noHeroMenu != null)
		{
			m_noHeroMenu.SetActive(show);
		}

		if( show == false)
		{
			return;
		}

		UILabel noHeroLabel = m_noHeroMenu.transform.FindChild("Label_NoHero").GetComponent<UILabel>();
		noHeroLabel.text	= StringMng.GetInstance().Get(1883);

		// Only y is replaced with the world y of the inner frame, so the menu keeps its own x and
		// z.
		Vector3 frameHeight = m_noHeroMenu.transform.position;
			
		//y position set
		frameHeight.y = m_PanelBack.FindChild("Frame").FindChild("Frame").gameObject.transform.position.y;
		m_noHeroMenu.transform.position = frameHeight;		
	}
	
	private void SetButton()
	{
		m_PanelResource.FindChild("Button_Confirm").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().target = gameObject;
	}
	
	/// <summary>
	/// Does nothing while protection is disabled; with too few items it opens the mini shop for
	/// ITEM_ID, otherwise it flips the m_Check toggle.
	/// </summary>
	private void OnUseItem()
	{
		if(!m_enableHeroProtection)
		{
			return;
		}
		// Here equality counts as enough, unlike the at-or-below red check in SetHeroInfo.
		if (m_ItemCount < (m_iUserItemCost + m_iHeroItemCost))
		{					
			UIMng.SELF.ShowMiniShop(ITEM_ID, MiniItemShopUI.CALL_TYPE.PANEL_EVOL);
		}
		else
		{
			if (m_Check.activeInHierarchy)
			{
				m_Check.SetActive(false);						
			}
			else
			{
				m_Check.SetActive(true);
			}
		}
	}		
	/// <summary>
	/// Checks run in order: top stage, ability to evolve, selection, then food before gold, so only
	/// the first failing reason is shown.
	/// </summary>
	public void OnConfirm()
	{
		if (m_HeroData.IsMaxEvolution())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1123));//최고 진화 단계의 영웅이라 진화시킬수 없습니다.
		}
		else if (! m_HeroData.IsAbleToEvolve())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1881));//진화할 수 있는 영웅이 없습니다.
		}
		else if (m_SelectHandle == -1)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1881));//진화할 수 있는 영웅이 없습니다.
		}
		else if (m_VipCost.Food > PlayerData.CURRENTPLAYER.Food)
		{
			// The jump callback closes hero manage and hero info when the player leaves through
			// the not-enough screen.
			PanelResourceNotEnough.SetOnJump(()=> {
				UIMng.SELF.HideHeroManage();
				UIMng.SELF.HideHeroInfo();
			});
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Food);
		}
		else if (m_VipCost.Gold > PlayerData.CURRENTPLAYER.Gold)
		{
			PanelResourceNotEnough.SetOnJump(()=> {
				UIMng.SELF.HideHeroManage();
				UIMng.SELF.HideHeroInfo();
			});
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Gold);
		}
		else
		{
			if(!m_enableHeroProtection)
			{
				SendPacket();
			}
			else if (! m_Check.activeInHierarchy)
			{
				// With protection enabled but unchecked, the player is asked to confirm going
				// without the item; a yes reaches SendPacket by name through gameObject.
				MsgBoxMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendPacket", string.Empty, StringMng.GetInstance().Get(2095, ShopTable.GetInstance().GetItemName(ITEM_ID)) );
			}
			else
			{
				SendPacket();
			}
		}
	}
	/// <summary>
	/// Sends ITEM_ID as the item only while m_Check is active, and 0 otherwise.
	/// </summary>
	private void SendPacket()
	{
		int iUseItemID = 0;
		if (m_Check.activeInHierarchy)
		{
			iUseItemID = ITEM_ID;
		}
		else
		{
			iUseItemID = 0;
		}
		CS_EVOLUTION sPacket = new CS_EVOLUTION(m_HeroData.iHandle, m_SelectHandle, iUseItemID, true);
		// Registers SC_EVOLUTION and SC_EVOLUTION_FAIL as the replies for this request; the panel
		// is hidden straight after sending, without waiting for either.
		ConnectMng.GetInstance().SendPacket(sPacket, new string[] { "SC_EVOLUTION", "SC_EVOLUTION_FAIL" });
		UIMng.SELF.HideHeroManage();
	}
	/// <summary>
	/// The marker is hidden first so it stays hidden when the handle is -1 or its slot is not
	/// found; only a valid handle moves and shows it again.
	/// </summary>
	public void OnSelectSlot(int selectHandle)
	{
		m_Select.gameObject.SetActive(false);
		if (selectHandle == -1)
		{
			showNoHeroMenu(true);
			return;
		}
		
		showNoHeroMenu(false);
		m_SelectHandle = selectHandle;
		// The marker label shows the attack power of the selected hero, looked up through its
		// handle.
		m_Select.FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(HeroMng.GetInstance().GetHeroInfoHandle(m_SelectHandle).GetHeroAtkPower());
		Vector3 scale = m_Select.localPosition;
		Transform selectObject = m_Grid.FindChild(selectHandle.ToString());
		if (selectObject)
		{
			// Example: with cellWidth 100 and a list index of 2, the marker's local x becomes -250
			// + 200 = -50; y and z keep their current values.
			scale.x = m_Vec.x + m_Grid.GetComponent<UIGrid>().cellWidth * selectObject.GetComponent<cUIScrollListBase>().ListItem.Index;
			m_Select.localPosition = scale;
		}
		m_Select.gameObject.SetActive(true);
	}
	
	//보호아이템갯수 재계산
	public void ItemRecount()
	{
		if(!m_enableHeroProtection)
		{
			return;
		}
		m_ItemCount = -1;
		m_ItemCount = ShopTable.GetInstance().GetItemCount(ITEM_ID);
		if (m_ItemCount < (m_iUserItemCost + m_iHeroItemCost))
		{					
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color = UIMng.ENABLE_GREEN_COLOR;
		}		
		
		//아이템보유량/아이템 비용
		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2009, m_ItemCount.ToString(), (m_iUserItemCost + m_iHeroItemCost).ToString());
	}
	
	/// <summary>
	/// 패널 재시작시 진화판의 셀렉 라벨을 리셋한다.
	/// </summary>
	public void ResetPanel()
	{
		m_SelectHandle = -1;
	}
}
