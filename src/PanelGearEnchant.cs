using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Enchant tab of the gear manage screen (PanelGearManage, child "PanelEnchant"): a material gear,
/// or the enchant item, raises the gear's limit by one at a chance; the luck item raises the
/// chance. It shares the manage screen's info, resource, slot and button panels with the level
/// and evolution tabs, and sends CS_GEAR_ENCHANT. The gear twin of PanelHeroEnchant.
/// </summary>
public class PanelGearEnchant : MonoBehaviour
{
	private const int RATE_ITEM_ID = 50027;		// luck item
	private const int ENCHANT_ITEM_ID = 50033;	// enchant item, used in place of a material

	private int m_SelectHandle = -1;
	private int m_TempSelectHandle = -1;
	private int m_iDeleteHandle = -1;

	private GearMng.GearData m_GearTable;
	private GearMng.GearData m_GuessTable;
	private EnchantCost m_Cost = new EnchantCost();
	private EnchantCost m_VipCost = new EnchantCost();

	private List<GearMng.GearData> m_SlotList = new List<GearMng.GearData>();

	private Transform m_PanelInfo;
	private Transform m_PanelStat;
	private Transform m_PanelResource;
	private Transform m_PanelSlot;
	private Transform m_PanelItems;
	private Transform m_PanelNotice;
	private Transform m_PanelButton;
	private Transform m_Grid;
	private Transform m_Select;
	private UIDraggablePanel2 m_DragScript;

	private GameObject m_Check;
	private GameObject m_EnchantCheck;
	private GameObject m_noGearMenu;

	private int m_RateItemCount;
	private int m_EnchantItemCount;
	private bool bIsInit = false;

	private Vector3 m_Vec = new Vector3(-250.0f, -33.0f, -30.0f);

	// Effect and floating-label positions, read by PanelGearManage after an enchant.
	public static Vector3 m_StartPos;
	public static Vector3 m_MiddlePos;
	public static Vector3 m_EndPos;
	public static Vector3 m_FxPos;

	public void InitControl(GearMng.GearData table, GameObject noGearMenu)
	{
		m_noGearMenu = noGearMenu;

		m_FxPos = transform.FindChild("FxPos").position;
		m_StartPos = transform.FindChild("StartVec").localPosition;
		m_MiddlePos = transform.FindChild("MiddleVec").localPosition;
		m_EndPos = transform.FindChild("EndVec").localPosition;

		m_PanelInfo = transform.parent.FindChild("PanelInfo");
		m_PanelStat = m_PanelInfo.FindChild("PanelStat");
		m_PanelResource = transform.parent.FindChild("PanelResource");
		m_PanelSlot = transform.parent.FindChild("PanelSlot");
		m_PanelItems = m_PanelSlot.FindChild("PanelItems");
		m_PanelNotice = transform.parent.FindChild("PanelNotice");
		m_PanelButton = transform.parent.FindChild("PanelButton");
		m_DragScript = m_PanelItems.GetComponent<UIDraggablePanel2>();
		m_Grid = m_PanelItems.FindChild("Grid");
		m_Select = m_PanelItems.FindChild("SelectObject");

		// Both checks start off, so every opening begins with a material gear and no luck item.
		m_Check = transform.FindChild("UseItem").FindChild("Sprite_Check").gameObject;
		m_Check.SetActive(false);
		m_EnchantCheck = transform.FindChild("UseEnchantItem").FindChild("Sprite_Check").gameObject;
		m_EnchantCheck.SetActive(false);

		m_PanelNotice.FindChild("Label_Condition").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2104);
		m_PanelButton.FindChild("Button_Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1859);
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat0").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2125);
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1869);
		m_PanelStat.FindChild("Stat").FindChild("Label_Stat2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1685);

		SetButton(m_PanelButton.FindChild("Button_Confirm"), "OnConfirm");
		SetButton(transform.FindChild("UseItem"), "OnUseItem");
		SetButton(transform.FindChild("UseEnchantItem"), "OnEnchantItem");
		transform.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled = true;
		transform.FindChild("UseEnchantItem").GetComponent<UIButtonMessage>().enabled = true;

		if (table.isMaxLimit())
			ShowTopEnchantNotice(table);
		else
			SetGearInfo(table);
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	/// <summary>
	/// Forgets the built list and the choice, so the next InitControl starts afresh.
	/// </summary>
	public void Reset()
	{
		bIsInit = false;
		m_SelectHandle = -1;
		m_iDeleteHandle = -1;
	}

	public int GetDeleteHandle()
	{
		return m_iDeleteHandle;
	}

	/// <summary>
	/// Costs come from the enchant cost row of the gear's grade and next limit, scaled by the VIP
	/// discount; the preview is the same gear one limit higher.
	/// </summary>
	public void SetGearInfo(GearMng.GearData table)
	{
		m_GearTable = table;
		int iLv = VipMng.GetInstance().GetCurrentVipLevel();
		int iNextLv = VipMng.GetInstance().GetNextVipLevel(VipMng.PRIVILEGE.ENCHANT);

		m_PanelInfo.FindChild("Label_MaxValue").gameObject.SetActive(false);
		m_PanelStat.FindChild("Arrow").gameObject.SetActive(true);
		transform.FindChild("Label_Rate").gameObject.SetActive(true);

		m_RateItemCount = ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		m_EnchantItemCount = ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);

		m_GuessTable = GearMng.GetInstance().GetGuessGear(m_GearTable.iID, m_GearTable.LvLogic, m_GearTable.LimitLogic + 1);
		m_Cost = HeroMng.GetInstance().GetHeroEnchantCost(StringMng.GetInstance().SumString(m_GearTable.m_GearXML.GearGrade, m_GearTable.LimitLogic + 1));
		m_VipCost.gold = Util.GetInstance().FloatToInt(m_Cost.gold * VipTable.GetInstance().GetEnchantDiscount(iLv));
		m_VipCost.food = Util.GetInstance().FloatToInt(m_Cost.food * VipTable.GetInstance().GetEnchantDiscount(iLv));

		m_PanelInfo.FindChild("PanelBeforeCard").GetComponent<PrefabMaker>().AddUI(UIMng.SELF.GearCardObject).GetComponent<GearCard>().SetCardData(m_GearTable);
		m_PanelInfo.FindChild("PanelBeforeCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_GearTable.GetAtkPower());

		SetCost((int)m_VipCost.gold, (int)m_VipCost.food);

		Transform vip = m_PanelResource.FindChild("VipDiscount");
		vip.gameObject.SetActive(iNextLv != -1);
		if (iNextLv != -1)
		{
			vip.FindChild("Label_VipLevel").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5034, iNextLv.ToString());
			vip.FindChild("Label_VipGoldCost").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(Util.GetInstance().FloatToInt(m_Cost.gold * VipTable.GetInstance().GetEnchantDiscount(iNextLv)));
			vip.FindChild("Label_VipFoodCost").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(Util.GetInstance().FloatToInt(m_Cost.food * VipTable.GetInstance().GetEnchantDiscount(iNextLv)));
		}

		ItemRecount();

		m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2126, m_GearTable.iLimitShow.ToString());
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text = m_GearTable.GetAtkPower().ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text = ((int)m_GearTable.fCriticalShow).ToString();
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2126, m_GuessTable.iLimitShow.ToString());
		SetAfterValue(1, m_GearTable.GetAtkPower(), m_GuessTable.GetAtkPower());
		SetAfterValue(2, (int)m_GearTable.fCriticalShow, (int)m_GuessTable.fCriticalShow);

		// Material gears already chosen for the last request leave the list first.
		AddGearSlotList();

		if (m_Check.activeInHierarchy || m_EnchantCheck.activeInHierarchy)
			ResetCheck();
		SetSuccessRate();
	}

	private void SetCost(int gold, int food)
	{
		Transform goldAndFood = m_PanelResource.FindChild("GoldAndFood");
		UILabel goldLabel = goldAndFood.FindChild("Gold").FindChild("Label_Gold").GetComponent<UILabel>();
		UILabel foodLabel = goldAndFood.FindChild("Food").FindChild("Label_Food").GetComponent<UILabel>();
		goldLabel.color = gold > PlayerData.CURRENTPLAYER.Gold ? Color.red : UIMng.NORMAL_LABEL_COLOR;
		foodLabel.color = food > PlayerData.CURRENTPLAYER.Food ? Color.red : UIMng.NORMAL_LABEL_COLOR;
		goldLabel.text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/", Util.GetInstance().GetNumberFormat(gold));
		foodLabel.text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/", Util.GetInstance().GetNumberFormat(food));
	}

	/// <summary>
	/// An unchanged value shows no after-value and no arrow.
	/// </summary>
	private void SetAfterValue(int index, int before, int after)
	{
		string suffix = index.ToString();
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal" + suffix).GetComponent<UILabel>().text = before == after ? string.Empty : after.ToString();
		m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow" + suffix).gameObject.SetActive(before != after);
	}

	/// <summary>
	/// A gear at its top limit shows the notice instead of costs and materials.
	/// </summary>
	public void ShowTopEnchantNotice(GearMng.GearData table)
	{
		m_GearTable = table;

		m_PanelInfo.FindChild("PanelBeforeCard").GetComponent<PrefabMaker>().AddUI(UIMng.SELF.GearCardObject).GetComponent<GearCard>().SetCardData(m_GearTable);
		m_PanelInfo.FindChild("PanelBeforeCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_GearTable.GetAtkPower());
		SetCost(0, 0);

		m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2126, m_GearTable.iLimitShow.ToString());
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text = m_GearTable.GetAtkPower().ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text = ((int)m_GearTable.fCriticalShow).ToString();
		for (int i = 0; i < 3; i++)
			m_PanelStat.FindChild("AValue").FindChild("Label_AVal" + i).GetComponent<UILabel>().text = string.Empty;
		m_PanelStat.FindChild("Arrow").gameObject.SetActive(false);

		m_PanelInfo.FindChild("Label_MaxValue").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Label_MaxValue").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5041);

		transform.FindChild("Label_Rate").gameObject.SetActive(false);
		transform.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled = false;
		transform.FindChild("UseEnchantItem").GetComponent<UIButtonMessage>().enabled = false;
		m_Check.SetActive(false);
		m_EnchantCheck.SetActive(false);
		m_Select.gameObject.SetActive(false);
		m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
		ShowNoGearMenu(false);
		m_PanelItems.gameObject.SetActive(false);
	}

	/// <summary>
	/// Materials are the player's other gears that stand on no floor (255). The list is built once
	/// per Reset; afterwards only the gear used by the last request is taken out.
	/// </summary>
	private void AddGearSlotList()
	{
		m_PanelItems.gameObject.SetActive(!m_EnchantCheck.activeInHierarchy);

		if (bIsInit)
		{
			RemoveDeleteHandle();
			return;
		}

		m_SlotList.Clear();
		foreach (GearMng.GearData gear in GearMng.GetInstance().GetGearList())
		{
			if (gear.iFloorIndex == 255 && gear.iHandle != m_GearTable.iHandle)
				m_SlotList.Add(gear);
		}

		m_DragScript.Init(m_SlotList.Count, SetGridData);
		m_DragScript.RestorePosition();
		OnSelectSlot(m_SlotList.Count > 0 ? (m_SelectHandle != -1 ? m_SelectHandle : m_SlotList[0].iHandle) : -1);

		bIsInit = true;
	}

	private void RemoveDeleteHandle()
	{
		for (int i = 0; i < m_SlotList.Count; i++)
		{
			if (m_SlotList[i].iHandle != m_iDeleteHandle)
				continue;

			m_SlotList.RemoveAt(i);
			Transform tObj = m_Grid.FindChild(m_iDeleteHandle.ToString());
			if (tObj)
				m_DragScript.RemoveItem(tObj.GetComponent<cUIScrollListBase>().ListItem);
			else
				m_DragScript.SubItemCount();

			// The choice moves to the gear that slid into the same place, or the one before it.
			if (m_SlotList.Count == 0)
				OnSelectSlot(-1);
			else
				OnSelectSlot(m_SlotList[i < m_SlotList.Count ? i : i - 1].iHandle);
			break;
		}
		m_iDeleteHandle = -1;
	}

	private void SetGridData(UIListItem item, int index)
	{
		if (index >= m_SlotList.Count)
			return;

		// Cards are named after the gear handle; GearCard.OnSelectAtGearEnchant parses it back.
		Transform card = item.Target.transform;
		card.name = m_SlotList[index].iHandle.ToString();
		card.GetComponent<GearCard>().SetCardData(m_SlotList[index]);
		card.GetComponent<UIButtonMessage>().enabled = true;
		card.GetComponent<UIButtonMessage>().target = card.gameObject;
		card.GetComponent<UIButtonMessage>().functionName = "OnSelectAtGearEnchant";
	}

	private void ShowNoGearMenu(bool show)
	{
		if (m_noGearMenu == null)
			return;

		m_noGearMenu.SetActive(show);
		if (show)
			m_noGearMenu.transform.FindChild("Label_NoHero").GetComponent<UILabel>().text = StringMng.GetInstance().Get(7009);
	}

	/// <summary>
	/// -1 means there is no material to choose: the no-gear menu shows and the luck item is off.
	/// </summary>
	public void OnSelectSlot(int selectHandle)
	{
		// With the enchant item in use, material picks are ignored.
		if (m_EnchantCheck.activeInHierarchy)
			return;

		m_Select.gameObject.SetActive(false);

		if (selectHandle == -1)
		{
			m_SelectHandle = -1;
			ShowNoGearMenu(true);
			transform.FindChild("Label_Rate").gameObject.SetActive(false);
			transform.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled = false;
			return;
		}

		ShowNoGearMenu(false);
		transform.FindChild("Label_Rate").gameObject.SetActive(true);
		transform.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled = true;
		m_SelectHandle = selectHandle;

		m_Select.FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(GearMng.GetInstance().GetGearInfoHandle(selectHandle).GetAtkPower());
		Transform tObj = m_Grid.FindChild(selectHandle.ToString());
		if (tObj)
		{
			Vector3 vtemp = m_Select.localPosition;
			vtemp.x = m_Vec.x + m_Grid.GetComponent<UIGrid>().cellWidth * tObj.GetComponent<cUIScrollListBase>().ListItem.Index;
			m_Select.localPosition = vtemp;
		}
		m_Select.gameObject.SetActive(true);

		SetSuccessRate();
	}

	/// <summary>
	/// The chance follows how far the material's grade is above the grade the cost row asks
	/// for; the enchant item uses the first rate. Rates are stored at ten times the percent.
	/// </summary>
	private void SetSuccessRate()
	{
		int rate = 0;
		if (m_SelectHandle == ENCHANT_ITEM_ID)
		{
			rate = m_Cost.enchantRate / 10;
		}
		else if (m_SelectHandle != -1)
		{
			int ga = (int)GearMng.GetInstance().GetGearInfoHandle(m_SelectHandle).m_GearXML.GearGrade + 1;
			int diff = ga - m_Cost.gradeDemand;
			if (diff == 0) rate = m_Cost.enchantRate / 10;
			else if (diff == 1) rate = m_Cost.enchantRate2 / 10;
			else if (diff == 2) rate = m_Cost.enchantRate3 / 10;
			else if (diff >= 3) rate = m_Cost.enchantRate4 / 10;
		}

		rate += VipMng.GetInstance().GetVipGearEnchantRate();
		if (m_Check.activeInHierarchy)
			rate += ItemTable.GetInstance().GetItemByID(RATE_ITEM_ID).iTemp / 10;
		if (rate > 100)
			rate = 100;

		transform.FindChild("Label_Rate").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1824), " : ", rate.ToString(), "%");
	}

	/// <summary>
	/// Item counts may have dropped since a check was set; checks the stock no longer covers are
	/// turned off.
	/// </summary>
	private void ResetCheck()
	{
		if (m_Check.activeInHierarchy && m_Cost.itemCount > ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID))
			m_Check.SetActive(false);

		if (m_EnchantCheck.activeInHierarchy && m_Cost.materialCount > ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID))
			OnEnchantItem();
	}

	public void ItemRecount()
	{
		m_RateItemCount = ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		m_EnchantItemCount = ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);

		UILabel rateLabel = transform.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>();
		UILabel enchantLabel = transform.FindChild("UseEnchantItem").FindChild("Label_ItemCount").GetComponent<UILabel>();
		rateLabel.color = m_Cost.itemCount > m_RateItemCount ? Color.red : UIMng.ENABLE_GREEN_COLOR;
		enchantLabel.color = m_Cost.materialCount > m_EnchantItemCount ? Color.red : UIMng.ENABLE_GREEN_COLOR;
		rateLabel.text = StringMng.GetInstance().Get(2005, m_RateItemCount.ToString(), m_Cost.itemCount.ToString());
		enchantLabel.text = StringMng.GetInstance().Get(2006, m_EnchantItemCount.ToString(), m_Cost.materialCount.ToString());
	}

	private void OnUseItem()
	{
		if (m_Cost.itemCount <= 0)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(7006));
			return;
		}

		if (m_RateItemCount < m_Cost.itemCount)
		{
			PanelLuckNotEnough.SetOnJump(() => { UIMng.SELF.HideGearManage(); UIMng.SELF.HideGearInfo(); });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Enchant_Luck);
			return;
		}

		m_Check.SetActive(!m_Check.activeInHierarchy);
		SetSuccessRate();
	}

	/// <summary>
	/// Switches between a material gear and the enchant item; the gear chosen before is kept and
	/// comes back when the item is switched off.
	/// </summary>
	private void OnEnchantItem()
	{
		if (!m_EnchantCheck.activeInHierarchy && m_EnchantItemCount < m_Cost.materialCount)
		{
			UIMng.SELF.ShowMiniShop(ENCHANT_ITEM_ID, MiniItemShopUI.CALL_TYPE.PANEL_ENCHANT);
			return;
		}

		if (m_EnchantCheck.activeInHierarchy)
		{
			m_EnchantCheck.SetActive(false);
			m_PanelItems.gameObject.SetActive(true);
			OnSelectSlot(m_SlotList.Count > 0 ? m_TempSelectHandle : -1);
		}
		else
		{
			m_EnchantCheck.SetActive(true);
			ShowNoGearMenu(false);
			m_PanelItems.gameObject.SetActive(false);
			m_Select.gameObject.SetActive(false);
			transform.FindChild("Label_Rate").gameObject.SetActive(true);
			transform.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled = true;

			m_TempSelectHandle = m_SelectHandle;
			m_SelectHandle = ENCHANT_ITEM_ID;
		}
		SetSuccessRate();
	}

	/// <summary>
	/// The same order of checks as the hero enchant: top limit, a material chosen, food, gold. A
	/// material worth warning about is confirmed first.
	/// </summary>
	private void OnConfirm()
	{
		if (m_GearTable.isMaxLimit())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
			return;
		}

		if (m_SelectHandle == -1)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(7009));
			return;
		}

		if (m_VipCost.food > PlayerData.CURRENTPLAYER.Food)
		{
			PanelResourceNotEnough.SetOnJump(() => { UIMng.SELF.HideGearManage(); UIMng.SELF.HideGearInfo(); });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Food);
			return;
		}

		if (m_VipCost.gold > PlayerData.CURRENTPLAYER.Gold)
		{
			PanelResourceNotEnough.SetOnJump(() => { UIMng.SELF.HideGearManage(); UIMng.SELF.HideGearInfo(); });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Gold);
			return;
		}

		PanelGearManage manage = transform.parent.GetComponent<PanelGearManage>();
		if (m_SelectHandle == ENCHANT_ITEM_ID || !manage.CheckMaterial(m_GearTable.iHandle, m_SelectHandle))
		{
			SendEnchant();
			return;
		}
		manage.ShowConfirmMessage(gameObject, "SendEnchant", true);
	}

	/// <summary>
	/// The material gear is remembered so the reply's refresh can take it out of the list; with
	/// the enchant item no gear is used up.
	/// </summary>
	public void SendEnchant()
	{
		PanelGearManage manage = transform.parent.GetComponent<PanelGearManage>();
		manage.SaveStat();

		int rateItem = m_Check.activeInHierarchy ? RATE_ITEM_ID : 0;
		int rateCount = m_Check.activeInHierarchy ? m_Cost.itemCount : 0;

		CS_GEAR_ENCHANT packet;
		if (m_SelectHandle == ENCHANT_ITEM_ID)
		{
			m_iDeleteHandle = -1;
			packet = new CS_GEAR_ENCHANT(m_GearTable.iHandle, 0, rateItem, rateCount, ENCHANT_ITEM_ID);
		}
		else
		{
			m_iDeleteHandle = m_SelectHandle;
			packet = new CS_GEAR_ENCHANT(m_GearTable.iHandle, m_SelectHandle, rateItem, rateCount, 0);
		}
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_GEAR_ENCHANT", "SC_GEAR_ENCHANT_FAIL", "SC_GEAR_ENC_FAIL" });

		manage.HideConfirm();
	}

	/// <summary>
	/// Drops the choice, for example when the manage screen closes or changes tab.
	/// </summary>
	public void ResetPanel()
	{
		m_SelectHandle = -1;
		ShowNoGearMenu(false);
	}
}
