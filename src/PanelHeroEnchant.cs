/*
 * Drives the hero enhancement panel. It shows the chosen hero's current and next-limit stats, the
 * gold, food and item costs with the VIP discount, and a scrollable list of heroes that can serve
 * as material, and it sends the enchant request to the server. InitControl must run first: it
 * caches the child transforms every other method reads, then fills the panel with SetHeroInfo or,
 * for a hero already at its limit, with ShowTopEnchantNotice. The current choice lives in
 * m_SelectHandle, and SetSuccessRate combines it with the rate-item check mark to build the rate
 * label. After a send, m_iDeleteHandle remembers the consumed material, and the next SetHeroInfo
 * removes it from the list through ClearSlot.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelHeroEnchant : MonoBehaviour
{
	private const int		RATE_ITEM_ID		= 50027;		// 축복의 돌 아이템 ID
	private const int		ENCHANT_ITEM_ID		= 50033;		// 강화 아이템 ID
	/// <summary>
	/// Holds -1 when nothing is selected, a hero handle when a material hero is chosen, or
	/// ENCHANT_ITEM_ID when the enchant item stands in for a material hero.
	/// </summary>
	private int				m_SelectHandle		= -1;
	/// <summary>
	/// Keeps the hero handle that was selected before switching to enchant-item mode, so that
	/// leaving the mode can restore it.
	/// </summary>
	private int				m_TempSelectHandle	= -1;
	private HeroData		m_HeroData;
	/// <summary>
	/// Preview of the same hero at iLimit + 1, used only for the "after" column and its arrows.
	/// </summary>
	private HeroData		m_GuessData;
	/// <summary>
	/// Cost row for the next limit: item counts, rates and grade demand. m_VipCost only carries the
	/// discounted gold and food that the checks and labels use.
	/// </summary>
	private EnchantCost		m_Cost				= new EnchantCost();
	private EnchantCost		m_VipCost			= new EnchantCost();
	public GameObject		m_HeroSlotPrefab;

	/// <summary>
	/// Backing list for the scroll panel; the index passed to SetGridData is an index into this
	/// list.
	/// </summary>
	private List<HeroData>	m_SlotList			= new List<HeroData>();
	
	private Transform		m_PanelBack;
	private Transform		m_PanelInfo;
	private Transform		m_PanelItems;
	private Transform		m_PanelResource;
	private Transform		m_PanelStat;
	private Transform		m_Grid;
	private Transform		m_Select;
	
	private GameObject		m_Check;
	private GameObject		m_EnchantCheck;
	private GameObject		m_EnchantCard;
	
	private UIButton		m_Confirm;

	private UIDraggablePanel2	m_DragScript;	

	private int				m_RateItemCount;
	private int				m_EnchantItemCount;
	/// <summary>
	/// Set by SendEnchant to the material hero that was consumed; ClearSlot removes that hero and
	/// then sets this back to -1.
	/// </summary>
	private int				m_iDeleteHandle		= -1;

	/// <summary>
	/// Local position of the selection marker over the first grid cell; OnSelectSlot shifts x by
	/// cellWidth times the row index.
	/// </summary>
	public static Vector3	m_Vec				= new Vector3(-250.0f, -33.0f, -30.0f);

	/// <summary>
	/// Filled by InitControl from marker children: FxPos as a world position, the other three as
	/// local positions.
	/// </summary>
	public static Vector3	m_StartPos;
	public static Vector3	m_MiddlePos;
	public static Vector3	m_EndPos;
	public static Vector3	m_FxPos;

	/// <summary>
	/// Suffix appended to the success-rate label; it stays empty when the VIP rate bonus is zero.
	/// </summary>
	private string			m_strVip;
	private GameObject		m_noHeroMenu;

	/// <summary>
	/// Stops AddHeroSlotList from rebuilding the list; Reset and OnSort clear it to force a
	/// rebuild.
	/// </summary>
	private bool		bIsInit = false;

	/// <summary>
	/// Toggles the empty-list notice. When the notice is shown, it sets its text and moves it to
	/// the world y of the back panel's inner frame.
	/// </summary>
	void showNoHeroMenu( bool show )
	{		
		if(m_noHeroMenu == null)
			return;

		if(m_noHeroMenu != null)
			m_noHeroMenu.SetActive(show);

		if(!show)
			return;

		UILabel label = m_noHeroMenu.transform.FindChild("Label_NoHero").GetComponent<UILabel>();
		label.text	= StringMng.GetInstance().Get( 7009 );

		Vector3 pos = m_noHeroMenu.transform.position;
		pos.y = m_PanelBack.FindChild("Frame").FindChild("Frame").gameObject.transform.position.y;
		m_noHeroMenu.transform.position = pos;
	}


	/// <summary>
	/// Caches every child transform before SetStaticLabel, SetButton and SetHeroInfo use them, so
	/// the order of this method matters. A null noHeroMenuObj keeps the notice object set by an
	/// earlier call.
	/// </summary>
	public void InitControl( HeroData table, GameObject noHeroMenuObj )
	{
		if (noHeroMenuObj != null) m_noHeroMenu = noHeroMenuObj;

		if (VipMng.GetInstance().GetVipHeroEnchantRate() == 0)
			m_strVip		= string.Empty;
		else
			m_strVip		= StringMng.GetInstance().Get( 1947, VipMng.GetInstance().GetCurrentVipLevel().ToString(), VipMng.GetInstance().GetVipHeroEnchantRate().ToString() );

		m_FxPos				= transform.FindChild("FxPos").position;
		m_StartPos			= transform.FindChild("StartVec").localPosition;
		m_MiddlePos			= transform.FindChild("MiddleVec").localPosition;
		m_EndPos			= transform.FindChild("EndVec").localPosition;

		m_HeroData			= table;
		m_PanelBack			= transform.FindChild( "PanelBack" );
		m_PanelInfo			= transform.FindChild( "PanelInfo" );
		m_PanelItems		= transform.FindChild( "PanelItems" );
		m_PanelResource		= transform.FindChild( "PanelResource" );
		m_PanelStat			= m_PanelInfo.FindChild( "Data" );
		m_Grid				= m_PanelItems.FindChild( "Grid" );
		m_DragScript		= m_PanelItems.GetComponent<UIDraggablePanel2>();
		m_Select			= transform.FindChild( "PanelItems" ).FindChild( "SelectObject" );
		m_Check				= m_PanelResource.FindChild( "UseItem" ).FindChild( "Sprite_Check" ).gameObject;
		// Both check marks and the enchant card start hidden, so the panel opens in hero-material
		// mode with no rate item in use.
		m_Check.SetActive(false);
		m_EnchantCheck		= m_PanelResource.FindChild( "UseEnchantItem" ).FindChild( "Sprite_Check" ).gameObject;
		m_EnchantCheck.SetActive(false);
		m_EnchantCard		= m_PanelResource.FindChild( "PanelEnchantItem" ).gameObject;
		m_EnchantCard.SetActive(false);
		m_Confirm			= m_PanelResource.FindChild( "Button_Confirm" ).GetComponent<UIButton>();
		// Re-enables the two item buttons because ShowTopEnchantNotice disables them and a later
		// call may show a hero below its limit.
		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled				= true;
		m_PanelResource.FindChild("UseEnchantItem").GetComponent<UIButtonMessage>().enabled			= true;
		
		SetStaticLabel();
		SetButton();
		
		// A hero at its limit has no next-limit cost or preview, so it gets the notice layout
		// instead of the full info.
		if (table.IsLimitMax())
			ShowTopEnchantNotice(table);
		else
			SetHeroInfo(m_HeroData);
	}

	/// <summary>
	/// Fills the fixed captions from the string table; these do not depend on the hero.
	/// </summary>
	void SetStaticLabel()
	{
		m_PanelBack.FindChild( "Label_Condition" ).GetComponent<UILabel>().text		= StringMng.GetInstance().Get( 2104 );
		m_PanelResource.FindChild("Button_Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1859 );
		
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat0").GetComponent<UILabel>().text				= StringMng.GetInstance().Get( 2125 );
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat1").GetComponent<UILabel>().text				= StringMng.GetInstance().Get( 1680 );
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat2").GetComponent<UILabel>().text				= StringMng.GetInstance().Get( 1681 );
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat3").GetComponent<UILabel>().text				= StringMng.GetInstance().Get( 1683 );
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat4").GetComponent<UILabel>().text				= StringMng.GetInstance().Get( 1685 );
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat5").GetComponent<UILabel>().text				= StringMng.GetInstance().Get( 1687 );
	}

	/// <summary>
	/// Finds the pending deleted handle in the list and removes it from both the list and the
	/// scroll panel. If the row object is found in the grid, it goes through RemoveItem; otherwise
	/// SubItemCount is called. Then it selects a neighbour: with 3 entries, deleting index 0
	/// selects the new index 0, and deleting index 2 leaves 2 entries, 2 is not greater than 2, so
	/// index 1 is selected. An empty list selects -1, which shows the no-hero notice. With
	/// m_iDeleteHandle at -1, no slot normally matches.
	/// </summary>
	private void ClearSlot()
	{
		for (int i = 0; i < m_SlotList.Count; i++)
		{
			if (m_iDeleteHandle == m_SlotList[i].iHandle)
			{
				m_SlotList.Remove(m_SlotList[i]);

				Transform tObj = m_Grid.FindChild(m_iDeleteHandle.ToString());
				if (tObj)
					m_DragScript.RemoveItem(tObj.GetComponent<cUIScrollListBase>().ListItem);
				else
					m_DragScript.SubItemCount();

				// Cleared at once so that later loop steps do not match the same handle again.
				m_iDeleteHandle = -1;

				if (m_SlotList.Count == 0)
				{
					Util.CustomLog("HeroEnchant: ClearSlot m_SlotList.Count = 0 ");

					OnSelectSlot(-1);
				}
				else if (m_SlotList.Count > i)
					OnSelectSlot(m_SlotList[i].iHandle);
				else
					OnSelectSlot(m_SlotList[i-1].iHandle);
			}
		}
	}

	/// <summary>
	/// Clears the selection and the pending deletion, and forces the next AddHeroSlotList to
	/// rebuild the list.
	/// </summary>
	public void Reset()
	{
		bIsInit = false;
		m_SelectHandle = -1;
		m_iDeleteHandle = -1;
	}

	/// <summary>
	/// Always shows the item list. Once the list is built, it only refreshes the rate. Otherwise it
	/// copies the enchantable heroes of m_HeroData, hands the count and SetGridData to the scroll
	/// panel, restores the scroll position and reselects m_SelectHandle; a -1 selection there shows
	/// the no-hero notice.
	/// </summary>
	public void AddHeroSlotList()
	{
		m_PanelItems.gameObject.SetActive(true);
		if (bIsInit)
		{
			SetSuccessRate();			
			return;
		}

		m_SlotList.Clear();
		foreach (HeroData table in m_HeroData.GetEnchantHeroList()) 
			m_SlotList.Add(table);

		m_DragScript.Init(m_SlotList.Count, SetGridData);		
		m_DragScript.RestorePosition();
		OnSelectSlot(m_SelectHandle);

		bIsInit = true;
	}		

	/// <summary>
	/// Row callback for the scroll panel; it maps a row index to the matching entry in m_SlotList.
	/// </summary>
	private void SetGridData(UIListItem item, int index)
	{
		SetHeroSlot(item.Target.transform, m_SlotList[index]);
	}
	
	private void SetHeroSlot(Transform prefab, HeroData table)
	{
		// Naming the row by hero handle lets ClearSlot and OnSelectSlot find it with
		// m_Grid.FindChild.
		prefab.name						= table.iHandle.ToString();

		prefab.GetComponent<HeroCard>().SetCardData(table, CARD_TYPE.ENCHANT);
		
		BoxCollider collider = prefab.GetComponentInChildren<BoxCollider>();
		if (collider != null) collider.enabled = true;

		// When nothing is selected, the first row configured becomes the selection.
		if (m_SelectHandle == -1)
		{
			m_SelectHandle = table.iHandle;
		}
	}
		
	public int GetDeleteHandle()
	{
		return m_iDeleteHandle;
	}	
	
	/// <summary>
	/// Full refresh for a hero below its limit. It loads the preview at the next limit and the cost
	/// row, whose key SumString builds from the hero grade and iLimit + 1. It then colours and
	/// labels the resources and items, fills the before and after stats, and re-syncs the list and
	/// the check marks.
	/// </summary>
	public void SetHeroInfo(HeroData table)
	{		
		m_HeroData	= table;
		int iLv		= VipMng.GetInstance().GetCurrentVipLevel();
		int iNextLv = VipMng.GetInstance().GetNextVipLevel(VipMng.PRIVILEGE.ENCHANT);
		
		m_PanelInfo.FindChild("Label_MaxValue").gameObject.SetActive(false);
		transform.FindChild("Label_MaxLevel").gameObject.SetActive(false);
		m_PanelResource.FindChild("Label_Rate").gameObject.SetActive(true);
		m_PanelStat.FindChild("Arrow").gameObject.SetActive(true);
		
		m_RateItemCount			= ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		m_EnchantItemCount		= ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);

		m_GuessData				= HeroMng.GetInstance().GetGuessHero(m_HeroData.GetMoveId(), m_HeroData.iLV, m_HeroData.iLimit + 1);
		m_Cost					= HeroMng.GetInstance().GetHeroEnchantCost(StringMng.GetInstance().SumString(m_HeroData.GetHeroXml().Hero_Grade, m_HeroData.iLimit + 1));
		// The discounted cost is the table cost times the VIP discount factor, converted by
		// FloatToInt; a gold cost of 10000 with a factor of 0.9 gives 9000.
		m_VipCost.gold			= Util.GetInstance().FloatToInt(m_Cost.gold * VipTable.GetInstance().GetEnchantDiscount(iLv));
		m_VipCost.food			= Util.GetInstance().FloatToInt(m_Cost.food * VipTable.GetInstance().GetEnchantDiscount(iLv));
		
		transform.GetComponent<HeroCardMaker>().showCard(m_HeroData);
			
		m_PanelInfo.FindChild("PanelBaseCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text	= Util.GetInstance().GetNumberFormat( m_HeroData.GetHeroAtkPower() );
		
		// Turns a label red when the player holds less than the discounted cost, and uses the
		// normal colour otherwise.
		if (m_VipCost.gold > PlayerData.CURRENTPLAYER.Gold)
			m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().color	= Color.red;
		else
			m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().color	= UIMng.NORMAL_LABEL_COLOR;
		
		if (m_VipCost.food > PlayerData.CURRENTPLAYER.Food)
			m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().color	= Color.red;
		else
			m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().color	= UIMng.NORMAL_LABEL_COLOR;
		
		m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().text			= StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/", Util.GetInstance().GetNumberFormat(m_VipCost.gold));
		m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().text			= StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/", Util.GetInstance().GetNumberFormat(m_VipCost.food));
		
		// When GetNextVipLevel returns -1 the preview block is hidden; otherwise it shows what
		// that next VIP level would pay.
		if( iNextLv == -1 )
		{
			m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
		}
		else{
			m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(true);
			
			m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipLevel").GetComponent<UILabel>().text			= StringMng.GetInstance().Get(5034, iNextLv.ToString());
			m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipGoldCost").GetComponent<UILabel>().text		= Util.GetInstance().GetNumberFormat ( Util.GetInstance().FloatToInt(m_Cost.gold * VipTable.GetInstance().GetEnchantDiscount(iNextLv)) );
			m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipFoodCost").GetComponent<UILabel>().text		= Util.GetInstance().GetNumberFormat ( Util.GetInstance().FloatToInt(m_Cost.food * VipTable.GetInstance().GetEnchantDiscount(iNextLv)) );
		}
		
		// Item labels turn red when the owned count is below the count the cost row needs.
		if (m_Cost.itemCount > m_RateItemCount)
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color	= Color.red;
		else 
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color	= UIMng.ENABLE_GREEN_COLOR;
		
		if (m_Cost.materialCount > m_EnchantItemCount)
			m_PanelResource.FindChild("UseEnchantItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color	= Color.red;
		else 
			m_PanelResource.FindChild("UseEnchantItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color	= UIMng.ENABLE_GREEN_COLOR;
		
		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text			= StringMng.GetInstance().Get(2005, m_RateItemCount.ToString(), m_Cost.itemCount.ToString());
		m_PanelResource.FindChild("UseEnchantItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text	= StringMng.GetInstance().Get(2006, m_EnchantItemCount.ToString(), m_Cost.materialCount.ToString());
		
		SetSuccessRate();
		
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text			= StringMng.GetInstance().Get( 2126, m_HeroData.iLimit.ToString() );
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text			= ((int)m_HeroData.fMAXHP).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text			= ((int)m_HeroData.fAP).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal3").GetComponent<UILabel>().text			= m_HeroData.GetHeroDefense().ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal4").GetComponent<UILabel>().text			= ((int)m_HeroData.fCriticalrating).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal5").GetComponent<UILabel>().text			= m_HeroData.GetMoveSpeedDescription();
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text			= StringMng.GetInstance().Get( 2126, (m_HeroData.iLimit + 1).ToString() );
		
		// For each stat, an unchanged value blanks the "after" label and hides its arrow. HP is
		// compared as a float, critical rating and speed after truncation to int, and attack
		// through GetHeroAtkPower while the label shows the truncated fAP.
		if (m_HeroData.fMAXHP.CompareTo(m_GuessData.fMAXHP) == 0)
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text		= string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow1").gameObject.SetActive(false);
		}
		else
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text		= ((int)m_GuessData.fMAXHP).ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow1").gameObject.SetActive(true);
		}
		
		if (m_HeroData.GetHeroAtkPower() == m_GuessData.GetHeroAtkPower())
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text		= string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow2").gameObject.SetActive(false);
		}
		else
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text		= ((int)m_GuessData.fAP).ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow2").gameObject.SetActive(true);
		}
		
		if (m_HeroData.GetHeroDefense() == m_GuessData.GetHeroDefense())
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal3").GetComponent<UILabel>().text		= string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow3").gameObject.SetActive(false);
		}
		else
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal3").GetComponent<UILabel>().text		= m_GuessData.GetHeroDefense().ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow3").gameObject.SetActive(true);
		}
		
		if ((int)m_HeroData.fCriticalrating == (int)m_GuessData.fCriticalrating)
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal4").GetComponent<UILabel>().text		= string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow4").gameObject.SetActive(false);
		}
		else
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal4").GetComponent<UILabel>().text		= ((int)m_GuessData.fCriticalrating).ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow4").gameObject.SetActive(true);
		}
		
		if ((int)m_HeroData.fSpeed == (int)m_GuessData.fSpeed)
		{
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal5").GetComponent<UILabel>().text		= string.Empty;
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow5").gameObject.SetActive(false);
		}
		else
		{
			// Speed is shown as fSpeed times 1000, rounded by adding 0.0005 before truncation: 1.2
			// gives (1.2005 × 1000) → 1200.
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal5").GetComponent<UILabel>().text		= ((int)(( m_GuessData.fSpeed + 0.0005f )*1000.0f)).ToString();
			m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow5").gameObject.SetActive(true);
		}
		
		// During the tutorial at limit 0, this calls OnEnchantItem to flip into enchant-item mode,
		// hides the VIP preview and shows both costs as "/0".
		if ( NewTutorialMng.bRunning && m_HeroData.iLimit == 0)
		{
			m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
			OnEnchantItem(); //UseEnchant 상태로 바꿈.
			m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().text			= StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/0");
			m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().text	= StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/0");
		}

		// ClearSlot drops a material consumed by the last send before AddHeroSlotList refreshes or
		// rebuilds the list.
		ClearSlot();
		
		AddHeroSlotList();
		
		// Checks any active check mark again against the new cost and the current item counts.
		if (m_Check.activeInHierarchy || m_EnchantCheck.activeInHierarchy)
			ResetCheck();
	}
	
	/// <summary>
	/// Layout for a hero at its limit. Costs read "/0", the after column is blank, arrows and the
	/// rate are hidden, both item buttons are disabled, the material list and all selection visuals
	/// are hidden, and the max-level label is shown.
	/// </summary>
	public void ShowTopEnchantNotice(HeroData table)
	{		
		m_HeroData	= table;
		
		m_RateItemCount			= ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		m_EnchantItemCount		= ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);
		
		transform.GetComponent<HeroCardMaker>().showCard(m_HeroData);

		
		m_PanelInfo.FindChild("PanelBaseCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text			= Util.GetInstance().GetNumberFormat( m_HeroData.GetHeroAtkPower() );
		
		m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().color	= UIMng.NORMAL_LABEL_COLOR;
		m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().color	= UIMng.NORMAL_LABEL_COLOR;
		m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().text			= StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/0");
		m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().text			= StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/0");
		
		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color				= UIMng.ENABLE_GREEN_COLOR;
		m_PanelResource.FindChild("UseEnchantItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color		= UIMng.ENABLE_GREEN_COLOR;
		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text				= StringMng.GetInstance().Get(2005, m_RateItemCount.ToString(), "0");
		m_PanelResource.FindChild("UseEnchantItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text		= StringMng.GetInstance().Get(2006, m_EnchantItemCount.ToString(), "0");
		



		m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text			= StringMng.GetInstance().Get( 2126, m_HeroData.iLimit.ToString() );
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text			= ((int)m_HeroData.fMAXHP).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text			= ((int)m_HeroData.fAP).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal3").GetComponent<UILabel>().text			= m_HeroData.GetHeroDefense().ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal4").GetComponent<UILabel>().text			= ((int)m_HeroData.fCriticalrating).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal5").GetComponent<UILabel>().text			= m_HeroData.GetMoveSpeedDescription();
		
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text			= string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text			= string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text			= string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal3").GetComponent<UILabel>().text			= string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal4").GetComponent<UILabel>().text			= string.Empty;
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal5").GetComponent<UILabel>().text			= string.Empty;

		m_PanelInfo.FindChild("Label_MaxValue").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Label_MaxValue").GetComponent<UILabel>().text							= StringMng.GetInstance().Get(5041);
		
		m_PanelStat.FindChild("Arrow").gameObject.SetActive(false);
		m_PanelResource.FindChild("Label_Rate").gameObject.SetActive(false);
		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled				= false;
		m_PanelResource.FindChild("UseEnchantItem").GetComponent<UIButtonMessage>().enabled			= false;
		
		m_Select.gameObject.SetActive(false);
		m_EnchantCard.SetActive(false);
		m_EnchantCheck.SetActive(false);
		m_Check.SetActive(false);
		
		m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);

		showNoHeroMenu( false );
		
		transform.FindChild("Label_MaxLevel").gameObject.SetActive(true);
		transform.FindChild("Label_MaxLevel").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1126);
		
		m_PanelItems.gameObject.SetActive(false);
	}	
	
	
	/// <summary>
	/// Checks the two check marks again after a refresh. The rate mark is dropped if the items no
	/// longer cover the cost. For the enchant mark, too few items leave enchant-item mode and
	/// restore the list with the saved hero handle; otherwise enchant-item mode is applied again
	/// and Confirm is enabled. The method ends by updating the rate label.
	/// </summary>
	private void ResetCheck()
	{
		if (m_Check.activeInHierarchy)
		{
			if (m_Cost.itemCount > ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID))
				m_Check.SetActive(false);
		}
		
		if (m_EnchantCheck.activeInHierarchy)
		{
			if (m_Cost.materialCount > ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID))
			{
				m_EnchantCheck.SetActive(false);
				m_PanelItems.gameObject.SetActive(true);
				m_EnchantCard.SetActive(false);
				
				if (m_SlotList.Count == 0)
				{
					showNoHeroMenu( true );

					m_Select.gameObject.SetActive(false);
				}
				else
				{
					showNoHeroMenu( false );

					m_Select.gameObject.SetActive(true);
					m_SelectHandle = m_TempSelectHandle;
				}
			}
			else
			{
				m_EnchantCard.SetActive(true);
				m_PanelItems.gameObject.SetActive(false);
				m_Select.gameObject.SetActive(false);
				
				m_EnchantCheck.SetActive(true);
				
				// The saved handle is overwritten only when the current selection is a hero, so
				// applying the mode twice keeps the original hero.
				m_TempSelectHandle	= m_SelectHandle == ENCHANT_ITEM_ID ? m_TempSelectHandle : m_SelectHandle;
				m_SelectHandle		= ENCHANT_ITEM_ID;
				
				m_Confirm.isEnabled = true;
			}
		}
		
		SetSuccessRate();
	}
	
	
	/// <summary>
	/// Builds the displayed percentage. The cost-table rates are divided by 10 with integer
	/// division, so a stored 755 gives 75. The enchant item always uses enchantRate. A material
	/// hero's grade plus 1 minus gradeDemand picks enchantRate through enchantRate4: grade 2 with
	/// demand 2 gives 3 − 2 = 1, which selects enchantRate2. Differences above 3 reuse
	/// enchantRate4, and negative ones give 0.
	/// </summary>
	private void SetSuccessRate()
	{
		int	rate	= 0;
		
		if (m_SelectHandle == -1)
		{
			rate		= 0;
		}
		else if (m_SelectHandle == ENCHANT_ITEM_ID)
		{
			rate		= m_Cost.enchantRate / 10;
		}
		else
		{
			int ga		= (int)HeroMng.GetInstance().GetHeroInfoHandle(m_SelectHandle).GetHeroXml().Hero_Grade + 1;
			
			switch (ga - m_Cost.gradeDemand)
			{
			case 0:
				rate	= m_Cost.enchantRate / 10;
				break;
				
			case 1:
				rate	= m_Cost.enchantRate2 / 10;
				break;
				
			case 2:
				rate	= m_Cost.enchantRate3 / 10;
				break;
				
			case 3:
				rate	= m_Cost.enchantRate4 / 10;
				break;
				
			default:
				if (ga - m_Cost.gradeDemand > 3)
					rate	= m_Cost.enchantRate4 / 10;
				else
					rate	= 0;
				break;
			}
		}
		
		// The VIP bonus is always added, the rate item's iTemp / 10 only while its check mark is
		// on, and the sum is capped at 100. No selection still shows the VIP bonus alone.
		if (!m_Check.activeInHierarchy)
		{
			rate	+= VipMng.GetInstance().GetVipHeroEnchantRate();

			if( rate > 100 )
				rate = 100;

			m_PanelResource.FindChild("Label_Rate").GetComponent<UILabel>().text	= StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1824), " : ", rate.ToString(), "%  ", m_strVip);
		}
		else
		{
			rate	+= ItemTable.GetInstance().GetItemByID(RATE_ITEM_ID).iTemp / 10 + VipMng.GetInstance().GetVipHeroEnchantRate();

			if( rate > 100 )
				rate = 100;

			m_PanelResource.FindChild("Label_Rate").GetComponent<UILabel>().text	= StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1824), " : ", rate.ToString(), "%  ", m_strVip);
		}
	}
	
	/// <summary>
	/// Points the three buttons' UIButtonMessage at this object, so the messages they send are
	/// delivered to methods on this component.
	/// </summary>
	private void SetButton()
	{
		m_PanelResource.FindChild("Button_Confirm").GetComponent<UIButtonMessage>().target		= gameObject;
		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().target				= gameObject;
		m_PanelResource.FindChild("UseEnchantItem").GetComponent<UIButtonMessage>().target		= gameObject;
	}
	
	/// <summary>
	/// Toggles the rate-item check mark. It refuses when the cost row needs no rate item, and when
	/// the player owns fewer than needed it opens the not-enough panel, whose jump action closes
	/// the hero screens. It then recomputes the rate.
	/// </summary>
	private void OnUseItem()
	{
		if (m_Cost.itemCount <= 0)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(7006));
			return;
		}
		
		if (m_RateItemCount < m_Cost.itemCount)
		{
			PanelLuckNotEnough.SetOnJump(() =>
			{
				UIMng.SELF.HideHeroManage();
				UIMng.SELF.HideHeroInfo();
			});
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Enchant_Luck);
			return;
		}
		
		if (m_Check.activeInHierarchy)
			m_Check.SetActive(false);
		else
			m_Check.SetActive(true);
		
		SetSuccessRate();
	}
	
	/// <summary>
	/// Toggles enchant-item mode. Without enough items it opens the mini shop, except during the
	/// tutorial, and changes nothing. Turning the mode off shows the list again and restores the
	/// saved hero; with an empty list it clears the selection, shows the notice, and disables the
	/// rate item and its label. Turning the mode on hides the list, saves the current hero handle
	/// and selects the ENCHANT_ITEM_ID sentinel.
	/// </summary>
	private void OnEnchantItem()
	{	
		if (m_EnchantItemCount < m_Cost.materialCount)
		{
			if( !NewTutorialMng.bRunning )
			{
				UIMng.SELF.ShowMiniShop(ENCHANT_ITEM_ID, MiniItemShopUI.CALL_TYPE.PANEL_ENCHANT);
			}
			return;
		}

		if (m_EnchantCheck.activeInHierarchy)
		{
			m_EnchantCard.SetActive(false);
			m_PanelItems.gameObject.SetActive(true);
			m_EnchantCheck.SetActive(false);
			
			if( m_SlotList.Count != 0 )
			{
				m_Select.gameObject.SetActive(true);
				m_SelectHandle = m_TempSelectHandle;
			}
			else
			{
				m_SelectHandle = -1;
				showNoHeroMenu( true );
				
				m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled		= false;
				m_PanelResource.FindChild("Label_Rate").gameObject.SetActive(false);
				m_Check.SetActive(false);
			}
		}
		else
		{
			m_EnchantCard.SetActive(true);
			
			showNoHeroMenu( false );
			
			m_PanelItems.gameObject.SetActive(false);
			m_Select.gameObject.SetActive(false);
			
			m_EnchantCheck.SetActive(true);
			
			m_TempSelectHandle	= m_SelectHandle == ENCHANT_ITEM_ID ? m_TempSelectHandle : m_SelectHandle;
			m_SelectHandle		= ENCHANT_ITEM_ID;
			
			m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled		= true;
			m_PanelResource.FindChild("Label_Rate").gameObject.SetActive(true);
		}
		
		SetSuccessRate();
	}
	
	/// <summary>
	/// Checks run in this order: limit reached, no selection, food, then gold; each failure stops
	/// with a message or a not-enough panel. The enchant item is sent at once. For a material hero,
	/// PanelHeroManage.CheckMaterial decides: false sends at once, while true opens a confirmation
	/// that calls SendEnchant by name.
	/// </summary>
	private void OnConfirm()
	{
		// 최종 검사 후 강화 시킨다
		if (m_HeroData.IsLimitMax())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1126));
			return;
		}
		
		if (m_SelectHandle == -1)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(7009));
			return;
		}
		
		if (m_VipCost.food > PlayerData.CURRENTPLAYER.Food)
		{
			PanelResourceNotEnough.SetOnJump(() =>
			{
				UIMng.SELF.HideHeroManage();
				UIMng.SELF.HideHeroInfo();
			});
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Food);
			return;
		}
		
		if (m_VipCost.gold > PlayerData.CURRENTPLAYER.Gold)
		{
			PanelResourceNotEnough.SetOnJump(() =>
			{
				UIMng.SELF.HideHeroManage();
				UIMng.SELF.HideHeroInfo();
			});
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Gold);
			return;
		}
		
		if (m_SelectHandle == ENCHANT_ITEM_ID)
		{
			SendEnchant();
			return;
		}
		
		if (!transform.parent.GetComponent<PanelHeroManage>().CheckMaterial(m_HeroData.iHandle, m_SelectHandle))
		{
			SendEnchant();
			return;
		}
		
		transform.parent.GetComponent<PanelHeroManage>().ShowConfirmMessage(gameObject, "SendEnchant", true);
	}
	
	/// <summary>
	/// Public because the confirmation dialog calls it by name. It passes RATE_ITEM_ID as the rate
	/// item only while the check mark is on, saves the stats first, and sends the packet that
	/// matches the mode, with SC_ENCHANT and SC_ENCHANT_FAIL as the expected replies.
	/// </summary>
	public void SendEnchant()
	{
		int rateItem			= 0;
		
		if (m_Check.activeInHierarchy)	rateItem	= RATE_ITEM_ID;

		transform.parent.GetComponent<PanelHeroManage>().SaveStat();

		if (m_SelectHandle == ENCHANT_ITEM_ID)
		{
			m_iDeleteHandle = -1;
			CS_ENCHANT_ITEM packet					= new CS_ENCHANT_ITEM(m_HeroData.iHandle, m_SelectHandle, rateItem);
			ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_ENCHANT", "SC_ENCHANT_FAIL"});
		}
		else
		{
			// Recording the consumed material here lets the next SetHeroInfo remove it from the
			// list through ClearSlot.
			m_iDeleteHandle = m_SelectHandle;
			CS_ENCHANT packet						= new CS_ENCHANT(m_HeroData.iHandle, m_SelectHandle, rateItem);
			ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_ENCHANT", "SC_ENCHANT_FAIL"});
		}

		transform.parent.GetComponent<PanelHeroManage>().HideConfirm();
		
		// Outside enchant-item mode the selection is cleared, because the material hero is being
		// consumed.
		if (!m_EnchantCheck.activeInHierarchy)
			ResetPanel();
	}
	  
	/// <summary>
	/// Rebuilds the list with no selection. ClearSlot here only acts if a deletion is still
	/// pending.
	/// </summary>
	private void OnSort()
	{
		m_SelectHandle = -1;
		bIsInit = false;

		ClearSlot();		
		AddHeroSlotList();
	}

	private void OnPurchase()
	{
		UIMng.SELF.ShowMiniShop(ENCHANT_ITEM_ID, MiniItemShopUI.CALL_TYPE.PANEL_ENCHANT);
	}
	
	/// <summary>
	/// Ignored in enchant-item mode. For -1 it shows the notice, hides the rate and disables the
	/// rate-item button, and leaves m_SelectHandle unchanged. Otherwise it stores the handle,
	/// writes that hero's attack power into the marker, moves the marker over the row and
	/// recomputes the rate.
	/// </summary>
	public void OnSelectSlot(int selectHandle)
	{	
		if (m_EnchantCheck.activeInHierarchy)	return;

		m_Select.gameObject.SetActive(false);
		
		if (selectHandle == -1)
		{
			showNoHeroMenu( true );

			m_PanelResource.FindChild("Label_Rate").gameObject.SetActive(false);
			m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled		= false;
			return;
		}
		
		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled		= true;
		showNoHeroMenu( false );
		
		m_SelectHandle		= selectHandle;
		
		for (int i = 0; i < m_SlotList.Count; i++)
		{
			if (m_SlotList[i].iHandle == selectHandle)
			{
				m_Select.FindChild("Label").GetComponent<UILabel>().text		= Util.GetInstance().GetNumberFormat( HeroMng.GetInstance().GetHeroInfoHandle(selectHandle).GetHeroAtkPower() );
				Vector3 vtemp					= m_Select.localPosition;
				
				Transform tObj = m_Grid.FindChild(selectHandle.ToString());
				if (tObj)
				{
					m_Select.gameObject.SetActive(true);

					// Marker x is m_Vec.x plus cellWidth times the row index; a cellWidth of 120
					// at index 2 gives -250 + 240 = -10.
					vtemp.x						= m_Vec.x + m_Grid.GetComponent<UIGrid>().cellWidth * tObj.GetComponent<cUIScrollListBase>().ListItem.Index;
					m_Select.localPosition		= vtemp;
				}
				
				// The marker is shown even when the row is not found in the grid, in which case it
				// keeps its last position.
				m_Select.gameObject.SetActive(true);
				break;
			}
		}
		
		SetSuccessRate();
	}

	/// <summary>
	/// Reloads the owned item counts, for example after a purchase, and redraws only the two item
	/// labels. It leaves the check marks and the rate unchanged.
	/// </summary>
	public void ItemRecount()
	{
		m_RateItemCount			= ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		m_EnchantItemCount		= ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);
		
		if (m_Cost.itemCount > m_RateItemCount)
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color	= Color.red;
		else 
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color	= UIMng.ENABLE_GREEN_COLOR;
		
		if (m_Cost.materialCount > m_EnchantItemCount)
			m_PanelResource.FindChild("UseEnchantItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color	= Color.red;
		else 
			m_PanelResource.FindChild("UseEnchantItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color	= UIMng.ENABLE_GREEN_COLOR;
		
		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text			= StringMng.GetInstance().Get(2005, m_RateItemCount.ToString(), m_Cost.itemCount.ToString());
		m_PanelResource.FindChild("UseEnchantItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text	= StringMng.GetInstance().Get(2006, m_EnchantItemCount.ToString(), m_Cost.materialCount.ToString());
	}

	/// <summary>
	/// Clears the selection and hides the empty-list notice without touching the list or the rate
	/// label.
	/// </summary>
	public void ResetPanel()
	{
		m_SelectHandle = -1;
		showNoHeroMenu( false );
	}
}
