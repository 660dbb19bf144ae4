/*
 * Drives a gear screen with Gear, Sell and Soul tabs. The Gear and Sell tabs share one draggable
 * list of gear, and the Soul tab shows a grid of owned shop items. InitControl points each
 * button's UIButtonMessage at this object, hides every tab through DisablePanel and opens one
 * through ChangePanel. ChangePanel lays out the shared list with per-tab values and then reloads,
 * redraws or re-sorts it. Sorting reorders GearMng's list in place and copies it into m_SlotList,
 * which SetGridData reads by row index. Static fields hold the current tab, the saved scroll spot
 * and the gear picked for sale; selling runs OnSellGear, then a warning panel or a yes/no box,
 * then SendSell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelGearInfo : MonoBehaviour
{
	/// <summary>
	/// Number of sort choices; it sizes strSortName and bounds the name lookup in SaveSortState.
	/// </summary>
	private const int SORTMAX = 4;

	private Transform m_PanelBack;
	private Transform m_PanelGear;
	private Transform m_PanelSell;
	private Transform m_PanelSoul;
	private Transform m_SortMenu;
	private UILabel Label_FoodCount;
	/// <summary>
	/// Running total of the sell values of the checked gear. SellLabelUpdate adds to it and
	/// subtracts from it, ResetSell sets it to zero, and OnSellGear does nothing while it is zero.
	/// </summary>
	private int m_iFoodCount;
	/// <summary>
	/// SetListPosInfo writes these three statics and RefreshTab reads them back, so the gear with
	/// this handle returns to the same spot on screen after a refresh.
	/// </summary>
	public static int m_NowHandle;
	public static float m_NowPos;
	/// <summary>
	/// Distance from the top edge of the gear background down to the saved item's top, in
	/// grid-local units.
	/// </summary>
	public static float m_NowViewPos;
	private GameObject m_Grid;
	/// <summary>
	/// Set by RefreshOneItem so that the next ReloadOrSort rebuilds the list instead of redrawing
	/// or sorting it; ReloadGearList clears it.
	/// </summary>
	private bool bGearReload;
	private UIDraggablePanel2 m_DragScript;
	public GameObject m_SoulItemTemplate;
	private string[] strSortName = new string[SORTMAX];
	/// <summary>
	/// Copy of GearMng's gear list in its current sorted order; a row index in the draggable list
	/// is an index into this list.
	/// </summary>
	private List<GearMng.GearData> m_SlotList = new List<GearMng.GearData>();
	/// <summary>
	/// Distinct SELL_STATUS values, stored as ints, found among the gear picked for sale; a
	/// non-empty list makes OnSellGear show the warning panel.
	/// </summary>
	private List<int> m_SellStat = new List<int>();
	private int m_iGearCount = -1;
	private string m_LastSort = string.Empty;
	/// <summary>
	/// Items shown in the Soul grid, keyed by item id, each holding the grid child created for it.
	/// </summary>
	private Dictionary<int, PartItem> m_MyItemList = new Dictionary<int, PartItem>();
	/// <summary>
	/// Layouts for the Gear tab (Base) and the Sell tab (Sell); SetVector fills them and
	/// ChangePanel applies them to the shared list.
	/// </summary>
	private Vector4 m_vBaseAlphaClip = Vector4.zero;
	private Vector4 m_vSellAlphaClip = Vector4.zero;
	private Vector3 m_vBasePanelPos = Vector3.zero;
	private Vector3 m_vSellPanelPos = Vector3.zero;
	private Vector3 m_vBaseGridPos = Vector3.zero;
	private Vector3 m_vSellGridPos = Vector3.zero;
	private Vector3 m_vBaseScrollSize = Vector3.zero;
	private Vector3 m_vSellScrollSize = Vector3.zero;

	public static GEAR_TAB m_NowTab = GEAR_TAB.NONE;
	public static bool m_bGearListInit = false;
	/// <summary>
	/// Gear picked for sale, keyed by handle; SendSell sends these keys. Because the field is
	/// static, every instance shares it, and ResetSell empties it.
	/// </summary>
	public static Dictionary<int, GearMng.GearData> m_SellList = new Dictionary<int, GearMng.GearData>();

	public PanelGearInfo()
	{
	}

	/// <summary>
	/// The order of these four labels sets both the index saved under GEAR_SORT and the sort each
	/// name maps to in Sort.
	/// </summary>
	private void Awake()
	{
		strSortName[0] = StringMng.GetInstance().Get(1149);
		strSortName[1] = StringMng.GetInstance().Get(1148);
		strSortName[2] = StringMng.GetInstance().Get(1316);
		strSortName[3] = StringMng.GetInstance().Get(1858);
	}

	/// <summary>
	/// Must run before any other method that uses the panel transforms. A tab of NONE opens the
	/// Gear tab.
	/// </summary>
	public void InitControl(GEAR_TAB tab = GEAR_TAB.NONE)
	{
		m_PanelBack = transform.FindChild("BackPanel");
		m_PanelGear = transform.FindChild("GearPanel");
		m_PanelSoul = transform.FindChild("PanelSoul");
		m_PanelSell = transform.FindChild("PanelSell");
		// Parent object for the item rows that RefreshItemList creates.
		m_Grid = m_PanelSoul.FindChild("SoulList").FindChild("Grid").gameObject;
		SetVector();
		Label_FoodCount = m_PanelSell.FindChild("Label_FoodCount").GetComponent<UILabel>();
		m_PanelBack.FindChild("Button_Back").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelBack.FindChild("Button_Gear").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelBack.FindChild("Button_Soul").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelBack.FindChild("Button_Sell").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Home").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelGear.FindChild("Button_Count").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelGear.FindChild("Button_Gacha").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelSell.FindChild("Button_Sell").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelSell.FindChild("Button_Count").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelSell.FindChild("Button_Gacha").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelSoul.FindChild("Button_Count").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelSoul.FindChild("Button_Gacha").GetComponent<UIButtonMessage>().target = gameObject;
		m_SortMenu = transform.FindChild("PanelGearSort").FindChild("Button_Combo");

		// The buy buttons are shown only when the player's level is at least the gear buy level
		// from ConstValueTable.
		bool bCanBuy = PlayerData.CURRENTPLAYER.Level >= ConstValueTable.GetInstance().GetGearBuyLevel();
		m_PanelGear.FindChild("Button_Gacha").gameObject.SetActive(bCanBuy);
		m_PanelSell.FindChild("Button_Gacha").gameObject.SetActive(bCanBuy);

		m_SortMenu.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1148);
		m_PanelGear.FindChild("Button_Gacha").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1905);
		m_PanelSell.FindChild("Button_Gacha").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1905);
		m_PanelSoul.FindChild("Button_Gacha").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1905);
		m_PanelSell.FindChild("Button_Sell").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1380);
		m_DragScript = transform.FindChild("GearVertList").GetComponent<UIDraggablePanel2>();

		m_PanelBack.FindChild("Button_Gear").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1734);
		m_PanelBack.FindChild("Button_Sell").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1777);
		m_PanelBack.FindChild("Button_Soul").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6004);
		// DisablePanel greys all three tab buttons again, and ChangePanel then sets the active one
		// back to white.
		m_PanelBack.FindChild("Button_Gear").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_Gear").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_Sell").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_Sell").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;

		m_NowTab = tab;
		DisablePanel();
		if (m_NowTab == GEAR_TAB.NONE)
		{
			m_NowTab = GEAR_TAB.Gear;
		}
		// ChangePanel runs before InitSortMenu, so its ReloadOrSort reads the popup label as it
		// stood before the saved sort is restored.
		ChangePanel(m_NowTab);
		InitSortMenu();
		m_bGearListInit = true;
	}

	/// <summary>
	/// The Sell layout moves the list up by 51 units: the panel y goes from -72 to -21 and the grid
	/// y from 410 to 359. It also cuts the clip height from 1040 to 938 and the scrollbar
	/// background from 1000 to 900.
	/// </summary>
	private void SetVector()
	{
		m_vBasePanelPos.x = 0f;
		m_vBasePanelPos.y = -72f;
		m_vBasePanelPos.z = -200f;
		m_vSellPanelPos.x = 0f;
		m_vSellPanelPos.y = -21f;
		m_vSellPanelPos.z = -200f;
		m_vBaseAlphaClip.x = 0f;
		m_vBaseAlphaClip.y = 0f;
		m_vBaseAlphaClip.z = 720f;
		m_vBaseAlphaClip.w = 1040f;
		m_vSellAlphaClip.x = 0f;
		m_vSellAlphaClip.y = 0f;
		m_vSellAlphaClip.z = 720f;
		m_vSellAlphaClip.w = 938f;
		m_vBaseGridPos.x = 0f;
		m_vBaseGridPos.y = 410f;
		m_vBaseGridPos.z = 0f;
		m_vSellGridPos.x = 0f;
		m_vSellGridPos.y = 359f;
		m_vSellGridPos.z = 0f;
		m_vBaseScrollSize.x = 12f;
		m_vBaseScrollSize.y = 1000f;
		m_vBaseScrollSize.z = 1f;
		m_vSellScrollSize.x = 12f;
		m_vSellScrollSize.y = 900f;
		m_vSellScrollSize.z = 1f;
	}

	/// <summary>
	/// Saves the scrollbar value and the item's offset below the top of the gear background,
	/// converting from world units by dividing by the grid's world scale. Example: a background
	/// centred at y 0 with scale y 2 has its top at 1, so an item top at 0.5 with grid scale 0.0025
	/// gives (1 - 0.5) / 0.0025 = 200.
	/// </summary>
	public void SetListPosInfo(int handle, float itemTopPos)
	{
		m_NowHandle = handle;
		m_NowPos = transform.FindChild("Scroll_Base").GetComponent<UIScrollBar>().scrollValue;
		Transform background = m_PanelGear.FindChild("Background");
		m_NowViewPos = (background.position.y + background.lossyScale.y / 2f - itemTopPos) / m_DragScript.transform.FindChild("Grid").lossyScale.y;
	}

	/// <summary>
	/// Re-opens the current tab. On the Gear tab it then sorts again by the last sort choice and
	/// scrolls back to the saved gear.
	/// </summary>
	public void RefreshTab()
	{
		ChangePanel(m_NowTab);
		if (m_NowTab == GEAR_TAB.Gear)
		{
			float cellHeight = m_DragScript.transform.FindChild("Grid").GetComponent<UIGrid>().cellHeight;
			// Sort ends in ReloadGearList, which sets the scrollbar to 0, so if no row has the
			// saved handle the list stays at the top.
			Sort(m_LastSort);
			for (int i = 0; i < m_SlotList.Count; i++)
			{
				if (m_NowHandle == m_SlotList[i].iHandle)
				{
					float viewHeight = m_PanelGear.FindChild("Background").lossyScale.y / m_DragScript.transform.FindChild("Grid").lossyScale.y;
					// The value is (row top - saved offset) / (content height - visible height).
					// Example: cellHeight 100, row 10, offset 200, 20 rows and a view height of
					// 1000 give (1000 - 200) / (2000 - 1000) = 0.8.
					transform.FindChild("Scroll_Base").GetComponent<UIScrollBar>().scrollValue = (i * cellHeight - m_NowViewPos) / (m_SlotList.Count * cellHeight - viewHeight);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Appends to m_SlotList without clearing it, so ClearSlot has to run first or rows would
	/// repeat. Init passes the row count and SetGridData as the row-fill callback.
	/// </summary>
	private void AddGearSlotList()
	{
		List<GearMng.GearData> gearList = GearMng.GetInstance().GetGearList();
		for (int i = 0; i < gearList.Count; i++)
		{
			m_SlotList.Add(gearList[i]);
		}
		m_iGearCount = m_SlotList.Count;
		m_DragScript.Init(m_iGearCount, new UIDraggablePanel2.ChangeIndexDelegate(SetGridData));
	}

	private void ClearSlot()
	{
		m_SlotList.Clear();
	}

	/// <summary>
	/// Row-fill callback: names the row after its index and fills it from m_SlotList. An index past
	/// the end leaves the row unchanged.
	/// </summary>
	private void SetGridData(UIListItem item, int index)
	{
		if (index >= m_SlotList.Count)
		{
			return;
		}
		item.Target.name = index.ToString();
		item.Target.GetComponent<GearItem>().InitControl(m_SlotList[index], m_NowTab);
	}

	private void InitSortMenu()
	{
		UIPopupList popup = m_SortMenu.GetComponentInChildren<UIPopupList>();
		popup.items.Clear();
		for (int i = 0; i < strSortName.GetLength(0); i++)
		{
			popup.items.Add(strSortName[i]);
		}
		LoadSortState();
	}

	/// <summary>
	/// A missing key, or a saved index outside 0 to SORTMAX - 1, falls back to index 0.
	/// </summary>
	private void LoadSortState()
	{
		int sortIndex = 0;
		if (PlayerPrefs.HasKey("GEAR_SORT"))
		{
			sortIndex = PlayerPrefs.GetInt("GEAR_SORT");
		}
		if (sortIndex < 0 || sortIndex >= strSortName.Length)
		{
			sortIndex = 0;
		}
		m_SortMenu.GetComponentInChildren<UIPopupList>().selection = strSortName[sortIndex];
	}

	/// <summary>
	/// Saves the index of the label now shown in the popup; a label that matches no name saves 0.
	/// Does nothing while the menu's game object is not active.
	/// </summary>
	public void SaveSortState()
	{
		if (!m_SortMenu.gameObject.active)
		{
			return;
		}
		string selected = m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;
		int sortIndex = 0;
		for (int i = 0; i < SORTMAX; i++)
		{
			if (strSortName[i].CompareTo(selected) == 0)
			{
				sortIndex = i;
				break;
			}
		}
		PlayerPrefs.SetInt("GEAR_SORT", sortIndex);
	}

	/// <summary>
	/// Sorts only when the shown label differs from the last one, so a repeated event for the same
	/// choice does not rebuild the list.
	/// </summary>
	public void OnSelectionChange()
	{
		string selected = m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;
		if (selected == m_LastSort)
		{
			return;
		}
		m_LastSort = selected;
		Sort(selected);
	}

	/// <summary>
	/// The Sell tab sorts ascending and every other tab sorts descending. GearMng's own list is
	/// reordered, then rebuilt into m_SlotList. A name that matches none of the four sorts by
	/// grade.
	/// </summary>
	private void Sort(string sortName)
	{
		bool bDescending = !(m_NowTab == GEAR_TAB.Sell);
		if (strSortName[0].CompareTo(sortName) == 0)
		{
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.GRADE, GearMng.GetInstance().GetGearList(), bDescending);
		}
		else if (strSortName[1].CompareTo(sortName) == 0)
		{
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.TIME, GearMng.GetInstance().GetGearList(), bDescending);
		}
		else if (strSortName[2].CompareTo(sortName) == 0)
		{
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.LEVEL, GearMng.GetInstance().GetGearList(), bDescending);
		}
		else if (strSortName[3].CompareTo(sortName) == 0)
		{
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.ENCHANT, GearMng.GetInstance().GetGearList(), bDescending);
		}
		else
		{
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.GRADE, GearMng.GetInstance().GetGearList(), bDescending);
		}
		ReloadGearList();
	}

	/// <summary>
	/// Saves the sort choice before the panel is hidden, and leaves the static tab at Gear.
	/// </summary>
	private void OnClose()
	{
		SaveSortState();
		m_NowTab = GEAR_TAB.Gear;
		UIMng.SELF.HideGearInfo();
	}

	private void OnGearTab()
	{
		// Clicking the tab that is already open does nothing; the same rule holds in OnSoulTab and
		// OnSellTab.
		if (m_NowTab == GEAR_TAB.Gear)
		{
			return;
		}
		DisablePanel();
		ChangePanel(GEAR_TAB.Gear);
	}

	private void OnSoulTab()
	{
		if (m_NowTab == GEAR_TAB.Soul)
		{
			return;
		}
		// The choice is saved while the sort menu is still shown, because the Soul tab hides it.
		SaveSortState();
		DisablePanel();
		ChangePanel(GEAR_TAB.Soul);
	}

	private void OnSellTab()
	{
		if (m_NowTab == GEAR_TAB.Sell)
		{
			return;
		}
		DisablePanel();
		ChangePanel(GEAR_TAB.Sell);
	}

	/// <summary>
	/// Hides all three tab panels and greys every tab button; ChangePanel then shows and highlights
	/// one tab.
	/// </summary>
	private void DisablePanel()
	{
		m_PanelGear.gameObject.SetActive(false);
		m_PanelSell.gameObject.SetActive(false);
		m_PanelSoul.gameObject.SetActive(false);
		ArrayList buttonNames = new ArrayList();
		buttonNames.Add("Button_Gear");
		buttonNames.Add("Button_Sell");
		buttonNames.Add("Button_Soul");
		foreach (string buttonName in buttonNames)
		{
			m_PanelBack.FindChild(buttonName).FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild(buttonName).FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		}
	}

	private string GetGearCountText()
	{
		return StringMng.GetInstance().Get(1361, new string[] { GearMng.GetInstance().GetGearCount().ToString(), PlayerData.CURRENTPLAYER.GetGearAmount().ToString() });
	}

	/// <summary>
	/// After RefreshOneItem the list is fully rebuilt. Otherwise, when the second sort name is
	/// shown, the rows are only redrawn in their current order. Any other choice sorts again.
	/// </summary>
	private void ReloadOrSort()
	{
		string sortText = m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;
		if (bGearReload)
		{
			ReloadGearList();
		}
		else if (sortText == strSortName[1])
		{
			RefreshGear();
		}
		else
		{
			Sort(sortText);
		}
	}

	/// <summary>
	/// Both list tabs share one draggable list and scrollbar, so each case sets the position, clip
	/// range, grid position and scrollbar size before filling it. The Soul tab hides the list and
	/// the sort menu and builds the item grid instead. A tab with no case only turns the list and
	/// the sort menu back on.
	/// </summary>
	private void ChangePanel(GEAR_TAB tab)
	{
		m_NowTab = tab;
		transform.FindChild("GearVertList").gameObject.SetActive(true);
		transform.FindChild("PanelGearSort").gameObject.SetActive(true);
		switch (m_NowTab)
		{
			case GEAR_TAB.Gear:
				m_PanelGear.gameObject.SetActive(true);
				m_PanelBack.FindChild("Button_Gear").FindChild("Background").GetComponent<UISprite>().color = Color.white;
				m_PanelBack.FindChild("Button_Gear").FindChild("Label").GetComponent<UILabel>().color = Color.white;
				m_PanelGear.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text = GetGearCountText();
				m_DragScript.gameObject.SetActive(true);
				m_DragScript.transform.localPosition = m_vBasePanelPos;
				m_DragScript.GetComponent<UIPanel>().clipRange = m_vBaseAlphaClip;
				m_DragScript.transform.FindChild("Grid").localPosition = m_vBaseGridPos;
				transform.FindChild("Scroll_Base").FindChild("Background").localScale = m_vBaseScrollSize;
				ReloadOrSort();
				break;
			case GEAR_TAB.Soul:
				m_DragScript.gameObject.SetActive(false);
				transform.FindChild("GearVertList").gameObject.SetActive(false);
				transform.FindChild("PanelGearSort").gameObject.SetActive(false);
				m_PanelSoul.gameObject.SetActive(true);
				m_PanelBack.FindChild("Button_Soul").FindChild("Background").GetComponent<UISprite>().color = Color.white;
				m_PanelBack.FindChild("Button_Soul").FindChild("Label").GetComponent<UILabel>().color = Color.white;
				m_PanelSoul.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text = GetGearCountText();
				RefreshItemList();
				break;
			case GEAR_TAB.Sell:
				// Clears any earlier selection and total before the sell list is shown.
				ResetSell();
				m_PanelSell.gameObject.SetActive(true);
				m_PanelBack.FindChild("Button_Sell").FindChild("Background").GetComponent<UISprite>().color = Color.white;
				m_PanelBack.FindChild("Button_Sell").FindChild("Label").GetComponent<UILabel>().color = Color.white;
				m_PanelSell.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text = GetGearCountText();
				m_DragScript.gameObject.SetActive(true);
				m_DragScript.transform.localPosition = m_vSellPanelPos;
				m_DragScript.GetComponent<UIPanel>().clipRange = m_vSellAlphaClip;
				m_DragScript.transform.FindChild("Grid").localPosition = m_vSellGridPos;
				transform.FindChild("Scroll_Base").FindChild("Background").localScale = m_vSellScrollSize;
				// The warning panel starts hidden each time the Sell tab opens.
				m_PanelSell.FindChild("PanelConfirm").gameObject.SetActive(false);
				ReloadOrSort();
				break;
		}
	}

	/// <summary>
	/// Waits one frame, then asks the grid to reposition its children.
	/// </summary>
	private IEnumerator RepositionPanel()
	{
		yield return null;
		m_DragScript.transform.FindChild("Grid").GetComponent<UIGrid>().repositionNow = true;
	}

	private void OnBuy()
	{
		UIMng.SELF.HideGearInfo();
		UIMng.SELF.ShowStorePanel(PanelNewShopUI.CALL_TYPE.GEAR, -1);
	}

	/// <summary>
	/// Redraws the visible rows from m_SlotList without changing their order.
	/// </summary>
	public void RefreshGear()
	{
		m_DragScript.RefreshItem();
	}

	public void ReloadGearList()
	{
		ClearSlot();
		AddGearSlotList();
		transform.FindChild("Scroll_Base").GetComponent<UIScrollBar>().scrollValue = 0f;
		bGearReload = false;
	}

	/// <summary>
	/// Builds the message from the sale count and total before ResetSell clears them. It then
	/// updates both count labels and rebuilds the list.
	/// </summary>
	public void ShowSellResult()
	{
		string message = StringMng.GetInstance().Get(1907, new string[] { m_SellList.Count.ToString(), m_iFoodCount.ToString() });
		MsgBoxMng.GetInstance().ShowMessageBox(message);
		m_PanelGear.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text = GetGearCountText();
		m_PanelSell.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text = GetGearCountText();
		ResetSell();
		ReloadGearList();
	}

	/// <summary>
	/// Called for each toggle: bCheck true adds sell to the total and false subtracts it. Example:
	/// checking items worth 30 and 20 gives 50, and unchecking the 20 leaves 30. The sell button
	/// follows m_SellList's size at the moment of the call.
	/// </summary>
	public void SellLabelUpdate(int sell, bool bCheck)
	{
		if (m_SellList.Count == 0)
		{
			m_PanelSell.FindChild("Button_Sell").GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			m_PanelSell.FindChild("Button_Sell").GetComponent<UIButton>().isEnabled = true;
		}
		if (bCheck)
		{
			m_iFoodCount += sell;
		}
		else
		{
			m_iFoodCount -= sell;
		}
		Label_FoodCount.text = Util.GetInstance().GetNumberFormat(m_iFoodCount);
	}

	public void ResetSell()
	{
		m_iFoodCount = 0;
		m_SellList.Clear();
		Label_FoodCount.text = Util.GetInstance().GetNumberFormat(m_iFoodCount);
		m_PanelSell.FindChild("Button_Sell").GetComponent<UIButton>().isEnabled = false;
	}

	/// <summary>
	/// A zero total means nothing to sell. If any warning status is found the confirm panel opens;
	/// otherwise a yes/no box is shown, given this object and the method name SendSell.
	/// </summary>
	private void OnSellGear()
	{
		if (m_iFoodCount == 0)
		{
			return;
		}
		CheckSellStat();
		if (m_SellStat.Count != 0)
		{
			InitConfirmPanel();
		}
		else
		{
			MsgBoxMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendSell", string.Empty, StringMng.GetInstance().Get(1906, new string[] { m_SellList.Count.ToString() }));
		}
	}

	/// <summary>
	/// Adds at most one status of each kind: a floor index other than 255, a grade value of 3 or
	/// more, and a LimitLogic above zero. Sorting puts them in enum order, so the warning text
	/// lists them in that order.
	/// </summary>
	private void CheckSellStat()
	{
		foreach (KeyValuePair<int, GearMng.GearData> pair in m_SellList)
		{
			if (pair.Value.iFloorIndex != 255)
			{
				AddSellStatus(SELL_STATUS.FLOOR);
			}
			if ((int)pair.Value.m_GearXML.GearGrade >= 3)
			{
				AddSellStatus(SELL_STATUS.RANK_4);
			}
			if (pair.Value.LimitLogic > 0)
			{
				AddSellStatus(SELL_STATUS.ENCHANT);
			}
		}
		m_SellStat.Sort((n1, n2) => n1.CompareTo(n2));
	}

	/// <summary>
	/// Puts the handles (the dictionary keys) as strings into one CS_SELLGEAR packet and passes
	/// SC_SELLGEAR with it.
	/// </summary>
	private void SendSell()
	{
		m_SellStat.Clear();
		ArrayList handles = new ArrayList();
		foreach (KeyValuePair<int, GearMng.GearData> pair in m_SellList)
		{
			handles.Add(pair.Key.ToString());
		}
		CS_SELLGEAR packet = new CS_SELLGEAR(handles);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_SELLGEAR" });
	}

	private void AddSellStatus(SELL_STATUS stat)
	{
		if (m_SellStat.Contains((int)stat))
		{
			return;
		}
		m_SellStat.Add((int)stat);
	}

	/// <summary>
	/// Joins one text per status in m_SellStat's order and passes the combined text to
	/// StringMng.Get.
	/// </summary>
	private void InitConfirmPanel()
	{
		Transform confirm = m_PanelSell.FindChild("PanelConfirm");
		confirm.gameObject.SetActive(true);
		confirm.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2033);
		string desc = string.Empty;
		for (int i = 0; i < m_SellStat.Count; i++)
		{
			if (m_SellStat[i] == (int)SELL_STATUS.FLOOR)
			{
				desc = StringMng.GetInstance().SumString(new object[] { desc, StringMng.GetInstance().Get(2040) });
			}
			if (m_SellStat[i] == (int)SELL_STATUS.RANK_4)
			{
				desc = StringMng.GetInstance().SumString(new object[] { desc, StringMng.GetInstance().Get(2042) });
			}
			if (m_SellStat[i] == (int)SELL_STATUS.ENCHANT)
			{
				desc = StringMng.GetInstance().SumString(new object[] { desc, StringMng.GetInstance().Get(2041) });
			}
		}
		confirm.FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(desc, new string[0]);
		confirm.FindChild("Button_OK").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1777);
		confirm.FindChild("Button_NO").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1122);
	}

	private void ConfirmSell()
	{
		m_PanelSell.FindChild("PanelConfirm").gameObject.SetActive(false);
		SendSell();
	}

	/// <summary>
	/// CheckSellStat never clears m_SellStat, so without this clear the statuses from a cancelled
	/// attempt would carry into the next one.
	/// </summary>
	private void CancelSell()
	{
		m_PanelSell.Find("PanelConfirm").gameObject.SetActive(false);
		m_SellStat.Clear();
	}

	private void OnCount()
	{
		MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1999));
	}

	private void OnHome()
	{
		OnClose();
	}

	public void ShowGearHelp()
	{
		UIMng.SELF.ShowGearHelp();
	}

	/// <summary>
	/// Returns one entry per id from firstId to lastId, four in all, in descending id order. Owned
	/// items are used where present and zero-count entries fill the gaps. Example: owning only
	/// firstId + 1 with count 5 gives counts 0, 0, 5, 0.
	/// </summary>
	private List<ShopTable.Item> GetMyItemList()
	{
		int firstId = 50204;
		int lastId = 50207;
		List<ShopTable.Item> ownedItems = ShopTable.GetInstance().GetMyItemList();
		ShopTable.Item[] items = new ShopTable.Item[lastId - firstId + 1];
		foreach (ShopTable.Item item in ownedItems)
		{
			if (item.id >= firstId && item.id <= lastId)
			{
				// A later owned entry with the same id overwrites an earlier one.
				items[item.id - firstId] = item;
			}
		}
		for (int i = 0; i < lastId - firstId + 1; i++)
		{
			if (items[i] == null)
			{
				ShopTable.Item emptyItem = new ShopTable.Item();
				emptyItem.id = i + firstId;
				emptyItem.count = 0;
				items[i] = emptyItem;
			}
		}
		List<ShopTable.Item> result = new List<ShopTable.Item>(items);
		result.Reverse();
		return result;
	}

	/// <summary>
	/// Destroys the old rows, then creates one child per entry from the template. Each id appears
	/// once, so the Add below never meets a duplicate key.
	/// </summary>
	private void RefreshItemList()
	{
		ClearItemList();
		List<ShopTable.Item> items = GetMyItemList();
		for (int i = 0; i < items.Count; i++)
		{
			PartItem partItem = new PartItem();
			partItem.id = items[i].id;
			partItem.count = items[i].count;
			partItem.prefab = NGUITools.AddChild(m_Grid, m_SoulItemTemplate);
			partItem.prefab.SetActive(true);
			partItem.prefab.GetComponent<SoulItemData>().InitControl(partItem.id);
			m_MyItemList.Add(items[i].id, partItem);
		}
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
	}

	private void ClearItemList()
	{
		foreach (KeyValuePair<int, PartItem> pair in m_MyItemList)
		{
			NGUITools.Destroy(pair.Value.prefab);
		}
		m_MyItemList.Clear();
		Util.GetInstance().Optimization();
	}

	/// <summary>
	/// Marks the gear list for a full rebuild. For a matching id that is shown in the grid, a
	/// nonzero owned count updates the entry and its row in place, while a zero count rebuilds the
	/// grid.
	/// </summary>
	public void RefreshOneItem(int itemID)
	{
		bGearReload = true;
		bool bFound = false;
		List<ShopTable.Item> ownedItems = ShopTable.GetInstance().GetMyItemList();
		for (int i = 0; i < ownedItems.Count; i++)
		{
			if (ownedItems[i].id == itemID && m_MyItemList.ContainsKey(itemID))
			{
				if (ownedItems[i].count != 0)
				{
					m_MyItemList[itemID].count = ownedItems[i].count;
					m_MyItemList[itemID].prefab.GetComponent<SoulItemData>().InitControl(itemID);
				}
				else
				{
					RefreshItemList();
				}
			}
		}
		// Runs whenever the id is shown in the grid, so the whole grid is then rebuilt even after
		// an in-place update.
		if (!bFound && m_MyItemList.ContainsKey(itemID))
		{
			RefreshItemList();
		}
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
		m_PanelSoul.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text = GetGearCountText();
	}

	/// <summary>
	/// Resets only the static tab; the sale list and the saved scroll statics are left as they are.
	/// </summary>
	public static void Clear()
	{
		m_NowTab = GEAR_TAB.NONE;
	}

	/// <summary>
	/// ChangePanel has no case for Batch or NONE.
	/// </summary>
	public enum GEAR_TAB
	{
		NONE,
		Gear,
		Sell,
		Batch,
		Soul
	}

	/// <summary>
	/// Kept as ints in m_SellStat; their numeric order sets the order of the warning text.
	/// </summary>
	public enum SELL_STATUS
	{
		NONE,
		FLOOR,
		RANK_4,
		ENCHANT
	}

	/// <summary>
	/// One row of the Soul grid: the item id, its owned count and the grid child created for it.
	/// </summary>
	public class PartItem
	{
		public GameObject prefab;

		public GameObject selectedSprite;

		public int id;

		public int count;

		public PartItem()
		{
		}
	}
}
