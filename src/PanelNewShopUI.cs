using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The shop. Tabs: hero summoning (BP or crystal draws through ShopMng.SendPullHero) with the hero
/// packs, gear, VIP packs and other items. The lists come from ShopTable by sell type; a list the
/// server sends with purchase limits (SC_VIP_PURCHASE, handed over by ShopProcessor to GearInit /
/// VipInit / EtcInit) replaces the table's. Rows are ShopItemData and GiftBagShopItemData, which
/// find this panel four parents up (row, Grid, List, tab panel) and buy through CS_BUY_ITEM.
/// </summary>
public class PanelNewShopUI : GeneralBehaviour
{
	/// <summary>
	/// UIMng.ShowShop() opens raw values 0 and 4, so the order matters.
	/// </summary>
	public enum SELL_TAB
	{
		NONE = 0,
		HERO,
		GEAR,
		VIP,
		ITEM,
	}

	/// <summary>
	/// Where the shop was opened from; closing goes back there.
	/// </summary>
	public enum CALL_TYPE
	{
		NONE,
		HERO,			// hero list
		GEAR,			// gear list
		G_DEPLOY,		// gear deploy of a floor
		CRYSTAL_SHOP,
		ETC,			// invasion or venture screens
	}

	/// <summary>
	/// VIP levels whose pack was bought already (from VipMng); the VIP rows read it.
	/// </summary>
	public static List<int> m_VIPList = new List<int>();

	private static readonly string[] TAB_PANELS = { "", "PanelHero", "PanelGear", "PanelVip", "PanelItem" };
	private static readonly string[] TAB_BUTTONS = { "", "Button_Hero", "Button_Gear", "Button_Vip", "Button_Item" };
	private static readonly string[] TAB_FUNCTIONS = { "", "OnHeroTab", "OnGearTab", "OnVipTab", "OnItemTab" };

	private SELL_TAB m_NowTab = SELL_TAB.NONE;
	private CALL_TYPE m_CallType = CALL_TYPE.NONE;
	private int m_FloorIndex = -1;

	// The last list of each tab, kept for redrawing.
	private ArrayList m_GearItems = new ArrayList();
	private ArrayList m_EtcItems = new ArrayList();
	private ArrayList m_VipItems = new ArrayList();

	private bool m_bInit = false;

	// A summon or a purchase (SHOP_BUY_ITEM_BACK) changes the hero count of the hero tab.
	void Awake()
	{
		AddListener(EventDefine.SHOP_BUY_ITEM_BACK, delegate(EventData data) { SetHeroPanel(); });
	}

	/// <summary>
	/// Opened from the main page or a shortcut. NONE falls back to the hero tab.
	/// </summary>
	public void InitControl(SELL_TAB tab)
	{
		Init();
		ChangePanel(tab == SELL_TAB.NONE ? SELL_TAB.HERO : tab);
		RefreshTab();
	}

	/// <summary>
	/// Opened from another screen, which gets shown again on close; fIndex is the floor of a gear
	/// deploy, -1 otherwise.
	/// </summary>
	public void InitControl(CALL_TYPE type, int fIndex)
	{
		Init();
		m_CallType = type;
		m_FloorIndex = fIndex;
		ShopMng.SELF.ShopData.CallType = type;

		SELL_TAB tab = SELL_TAB.ITEM;
		if (type == CALL_TYPE.HERO)
			tab = SELL_TAB.HERO;
		else if (type == CALL_TYPE.GEAR || type == CALL_TYPE.G_DEPLOY)
			tab = SELL_TAB.GEAR;
		ChangePanel(tab);
		RefreshTab();
	}

	private void Init()
	{
		RefreshVIPSlot();
		if (m_bInit)
			return;
		m_bInit = true;

		Transform back = transform.FindChild("PanelBack");
		for (int i = (int)SELL_TAB.HERO; i <= (int)SELL_TAB.ITEM; i++)
			SetButton(back.FindChild(TAB_BUTTONS[i]), TAB_FUNCTIONS[i]);
		SetButton(back.FindChild("Button_Close"), "OnClose");

		Transform hero = transform.FindChild(TAB_PANELS[(int)SELL_TAB.HERO]);
		SetButton(hero.FindChild("Button_BP1"), "OnPullBP1");
		SetButton(hero.FindChild("Button_BP10"), "OnPullBP10");
		SetButton(hero.FindChild("Button_CR1"), "OnPullCR1");
		SetButton(hero.FindChild("Button_CR10"), "OnPullCR10");

		Transform confirm = transform.FindChild("PanelConfirm");
		SetButton(confirm.FindChild("Button_No"), "HideConfirm");
		confirm.gameObject.SetActive(false);
		transform.FindChild("Template").gameObject.SetActive(false);
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	void OnHeroTab() { ChangePanel(SELL_TAB.HERO); RefreshTab(); }
	void OnGearTab() { ChangePanel(SELL_TAB.GEAR); RefreshTab(); }
	void OnVipTab() { ChangePanel(SELL_TAB.VIP); RefreshTab(); }
	void OnItemTab() { ChangePanel(SELL_TAB.ITEM); RefreshTab(); }

	/// <summary>
	/// Shows the tab's panel and, for the listed tabs, asks the server for the current list. The
	/// tab is remembered in ShopMng for the next opening.
	/// </summary>
	public void ChangePanel(SELL_TAB sellType)
	{
		if (sellType == SELL_TAB.NONE)
			sellType = SELL_TAB.HERO;

		m_NowTab = sellType;
		ShopMng.SELF.Tab = sellType;
		ShopMng.SELF.ShopData.NowUITab = sellType;

		HideConfirm();
		for (int i = (int)SELL_TAB.HERO; i <= (int)SELL_TAB.ITEM; i++)
			transform.FindChild(TAB_PANELS[i]).gameObject.SetActive(i == (int)sellType);

		switch (sellType)
		{
			case SELL_TAB.HERO:
				SetHeroPanel();
				FillList(SELL_TAB.HERO, TableItems(ShopTable.SELL_TYPE.HERO), "GiftBagShopItem");
				break;
			case SELL_TAB.GEAR:
				FillList(SELL_TAB.GEAR, TableItems(ShopTable.SELL_TYPE.GEAR), "ShopItem");
				break;
			case SELL_TAB.VIP:
				FillList(SELL_TAB.VIP, TableItems(ShopTable.SELL_TYPE.VIP), "GiftBagShopItem");
				break;
			case SELL_TAB.ITEM:
				ArrayList items = TableItems(ShopTable.SELL_TYPE.OTHER);
				items.AddRange(TableItems(ShopTable.SELL_TYPE.SHIELD));
				FillList(SELL_TAB.ITEM, items, "ShopItem");
				break;
		}
	}

	/// <summary>
	/// The table's items of one sell type, in the entry form the server lists use, with no limit.
	/// </summary>
	private ArrayList TableItems(ShopTable.SELL_TYPE type)
	{
		ArrayList items = new ArrayList();
		foreach (ShopTable.ShopItem item in ShopTable.GetInstance().GetShopItemList(type))
		{
			Hashtable entry = new Hashtable();
			entry["ID"] = item.id.ToString();
			items.Add(entry);
		}
		return items;
	}

	/// <summary>
	/// Lights the button of the tab on show and dims the others.
	/// </summary>
	public void RefreshTab()
	{
		Transform back = transform.FindChild("PanelBack");
		for (int i = (int)SELL_TAB.HERO; i <= (int)SELL_TAB.ITEM; i++)
		{
			Transform button = back.FindChild(TAB_BUTTONS[i]);
			Color color = i == (int)m_NowTab ? Color.white : UIMng.DISABLE_COLOR;
			button.FindChild("Background").GetComponent<UISprite>().color = color;
			button.FindChild("Label").GetComponent<UILabel>().color = color;
		}
	}

	/// <summary>
	/// Redraws the open tab, for example after the VIP level changed.
	/// </summary>
	public void RefreshUI()
	{
		switch (m_NowTab)
		{
			case SELL_TAB.HERO:	ChangePanel(SELL_TAB.HERO);	break;
			case SELL_TAB.GEAR:	GearInit(m_GearItems);		break;
			case SELL_TAB.VIP:	VipInit(m_VipItems);		break;
			case SELL_TAB.ITEM:	EtcInit(m_EtcItems);		break;
		}
	}

	public void RefreshVIPSlot()
	{
		ShopMng.SELF.RefreshVIPSlot();
		m_VIPList = new List<int>(ShopMng.SELF.ShopData.VipList);
	}

	/// <summary>
	/// New VIP data arrived (SC_VIPINFO): the bought packs and the VIP rows are redrawn.
	/// </summary>
	public void AddVIPList()
	{
		RefreshVIPSlot();
		if (m_NowTab == SELL_TAB.VIP)
			VipInit(m_VipItems);
	}

	#region Hero summoning
	private void SetHeroPanel()
	{
		Transform hero = transform.FindChild(TAB_PANELS[(int)SELL_TAB.HERO]);
		hero.FindChild("Button_BP1").FindChild("Label").GetComponent<UILabel>().text = HeroBuyTable.GetInstance().GetBpCost(1).ToString();
		hero.FindChild("Button_BP10").FindChild("Label").GetComponent<UILabel>().text = HeroBuyTable.GetInstance().GetBpCost(10).ToString();
		hero.FindChild("Button_CR1").FindChild("Label").GetComponent<UILabel>().text = HeroBuyTable.GetInstance().Get(1).ToString();
		hero.FindChild("Button_CR10").FindChild("Label").GetComponent<UILabel>().text = HeroBuyTable.GetInstance().Get(10).ToString();
		hero.FindChild("Label_Count").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1361, HeroMng.GetInstance().GetHeroCount().ToString(), PlayerData.CURRENTPLAYER.GetHeroAmount().ToString());
	}

	void OnPullBP1() { PullHero(ShopData.HeroPullType.Normal, 1); }
	void OnPullBP10() { PullHero(ShopData.HeroPullType.Normal, 10); }
	void OnPullCR1() { PullHero(ShopData.HeroPullType.Rare, 1); }
	void OnPullCR10() { PullHero(ShopData.HeroPullType.Rare, 10); }

	/// <summary>
	/// Checks the room for new heroes and the price before ShopMng sends CS_HERO_PICK; the reply
	/// opens the gacha screen.
	/// </summary>
	private void PullHero(ShopData.HeroPullType type, int count)
	{
		if (HeroMng.GetInstance().GetHeroCount() + count > PlayerData.CURRENTPLAYER.GetHeroAmount())
		{
			PanelHeroFullTips.SetOnJump(delegate() { UIMng.SELF.HideStorePanel(); });
			NotEnoughUIMng.SELF.ShowHeroFullTips(PanelHeroFullTips.CALL_TYPE.Hero);
			return;
		}

		if (type == ShopData.HeroPullType.Normal && PlayerData.CURRENTPLAYER.BP < HeroBuyTable.GetInstance().GetBpCost(count))
		{
			NotEnoughUIMng.SELF.ShowBpNotEnough();
			return;
		}
		if (type == ShopData.HeroPullType.Rare && PlayerData.CURRENTPLAYER.CP < HeroBuyTable.GetInstance().Get(count))
		{
			UIMng.SELF.ShowNotEnoughCrystal();
			return;
		}

		ShopMng.SELF.SetPullData(type, count);
		ShopMng.SELF.SendPullHero();
	}
	#endregion

	#region Item lists
	/// <summary>
	/// Gear for sale: each entry holds the shop item id (ID) and, in server lists, how many may
	/// still be bought (LIMIT, none meaning no limit).
	/// </summary>
	public void GearInit(ArrayList items)
	{
		FillList(SELL_TAB.GEAR, items, "ShopItem");
	}

	public void EtcInit(ArrayList items)
	{
		FillList(SELL_TAB.ITEM, items, "ShopItem");
	}

	public void VipInit(ArrayList items)
	{
		FillList(SELL_TAB.VIP, items, "GiftBagShopItem");
	}

	/// <summary>
	/// Rows are built from the template of the given name and named after their item id, which
	/// the rows parse back.
	/// </summary>
	private void FillList(SELL_TAB tab, ArrayList items, string template)
	{
		if (tab == SELL_TAB.GEAR) m_GearItems = items;
		else if (tab == SELL_TAB.VIP) m_VipItems = items;
		else if (tab == SELL_TAB.ITEM) m_EtcItems = items;

		Transform grid = transform.FindChild(TAB_PANELS[(int)tab]).FindChild("List").FindChild("Grid");
		for (int i = grid.childCount - 1; i >= 0; i--)
			NGUITools.Destroy(grid.GetChild(i).gameObject);

		GameObject prefab = transform.FindChild("Template").FindChild(template).gameObject;
		foreach (Hashtable entry in items)
		{
			int id = int.Parse(entry["ID"].ToString());
			int limit = entry.ContainsKey("LIMIT") ? int.Parse(entry["LIMIT"].ToString()) : -1;
			if (ShopTable.GetInstance().GetShopItem(id) == null)
				continue;

			GameObject row = NGUITools.AddChild(grid.gameObject, prefab);
			row.SetActive(true);
			row.name = id.ToString();

			ShopItemData itemData = row.GetComponent<ShopItemData>();
			if (itemData != null)
			{
				itemData.InitControl(id, limit);
				SetRowButtons(row.transform, "OnBuy", "ShowItemInfo");
				// The pack button opens the choices of 1, 10 or 50 under the row.
				row.transform.FindChild("Button_Pack").GetComponent<UIButtonMessage>().target = row.gameObject;
				row.transform.FindChild("Button_Pack").GetComponent<UIButtonMessage>().functionName = "OnSelect";
			}
			GiftBagShopItemData bagData = row.GetComponent<GiftBagShopItemData>();
			if (bagData != null)
			{
				bagData.InitControl(id, limit);
				SetRowButtons(row.transform, "OnBuy_1", "ShowItemInfo");
			}
		}
		grid.GetComponent<UIGrid>().repositionNow = true;
	}

	private void SetRowButtons(Transform row, string buyFunction, string infoFunction)
	{
		row.FindChild("Button_Buy").GetComponent<UIButtonMessage>().target = row.gameObject;
		row.FindChild("Button_Buy").GetComponent<UIButtonMessage>().functionName = buyFunction;
		row.FindChild("Sprite_Item").GetComponent<UIButtonMessage>().target = row.gameObject;
		row.FindChild("Sprite_Item").GetComponent<UIButtonMessage>().functionName = infoFunction;
	}

	/// <summary>
	/// Pack choices for gear: 1 or 10. The row then points the choices at its own buy methods.
	/// </summary>
	public void ShowGearOptions(int id)
	{
		AddOptions(id, false);
	}

	/// <summary>
	/// Pack choices for items: 1, 10 or 50.
	/// </summary>
	public void ShowItemOptions(int id)
	{
		AddOptions(id, true);
	}

	/// <summary>
	/// Only one row shows its choices at a time; they go under the row as "Options" and the row
	/// grows to make room.
	/// </summary>
	private void AddOptions(int id, bool bWithFifty)
	{
		Transform grid = transform.FindChild(TAB_PANELS[(int)m_NowTab]).FindChild("List").FindChild("Grid");
		for (int i = 0; i < grid.childCount; i++)
		{
			Transform other = grid.GetChild(i);
			Transform old = other.FindChild("Options");
			if (old != null)
				DestroyImmediate(old.gameObject);
			ShopItemData otherData = other.GetComponent<ShopItemData>();
			if (otherData != null)
				other.FindChild("Background").localScale = otherData.Scale1;
		}

		Transform row = grid.FindChild(id.ToString());
		GameObject options = NGUITools.AddChild(row.gameObject, transform.FindChild("Template").FindChild("Options").gameObject);
		options.SetActive(true);
		options.name = "Options";

		ShopItemData rowData = row.GetComponent<ShopItemData>();
		options.transform.localPosition = rowData.m_OptionsPos;
		row.FindChild("Background").localScale = rowData.Scale2;
		options.transform.FindChild("Option_50").gameObject.SetActive(bWithFifty);

		grid.GetComponent<UIGrid>().repositionNow = true;
	}
	#endregion

	#region Confirm
	/// <summary>
	/// Asks before a big purchase; OK sends func to target.
	/// </summary>
	public void ShowConfirm(GameObject target, string func, string title, string msg, string icon)
	{
		Transform confirm = transform.FindChild("PanelConfirm");
		confirm.gameObject.SetActive(true);
		confirm.FindChild("Label_Title").GetComponent<UILabel>().text = title;
		confirm.FindChild("Label_Message").GetComponent<UILabel>().text = msg;
		confirm.FindChild("Sprite_Icon").GetComponent<UISprite>().spriteName = icon;
		confirm.FindChild("Button_OK").GetComponent<UIButtonMessage>().target = target;
		confirm.FindChild("Button_OK").GetComponent<UIButtonMessage>().functionName = func;
	}

	public void HideConfirm()
	{
		transform.FindChild("PanelConfirm").gameObject.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Goes back to the screen the shop was opened from.
	/// </summary>
	void OnClose()
	{
		CALL_TYPE callType = m_CallType;
		int floorIndex = m_FloorIndex;

		ShopMng.SELF.ShopData.CallType = CALL_TYPE.NONE;
		UIMng.SELF.HideStorePanel();

		switch (callType)
		{
			case CALL_TYPE.HERO:
				UIMng.SELF.ShowHeroList(PanelHeroInfo.HERO_TAB.NONE);
				break;
			case CALL_TYPE.GEAR:
				UIMng.SELF.ShowGearList(PanelGearInfo.GEAR_TAB.NONE);
				break;
			case CALL_TYPE.G_DEPLOY:
				Floor floor = floorIndex < 0 ? null : Floor.GetFloorByStair(floorIndex);
				if (floor != null)
				{
					FloorMenu.GetInstance().SetFloorMenu(floor);
					UIMng.SELF.ShowGearDeploy(floor, null);
				}
				break;
			case CALL_TYPE.CRYSTAL_SHOP:
				UIMng.SELF.ShowShopCrystal2();
				break;
		}
	}
}
