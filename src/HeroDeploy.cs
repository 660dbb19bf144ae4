using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Floor screen for choosing a hero to put on the current floor, or to swap with a hero already
/// there; the twin of GearDeploy on the shared PANEL_DEPLOY panel. InitControl must run after
/// SetFloor, since the list filter reads the static floor.
/// </summary>
public class HeroDeploy : MonoBehaviour
{
	public enum DEPLOY_WAY
	{
		DEPLOY,		// empty place on the floor: the chosen hero is added
		REPLACE,	// a hero is on the floor: the chosen hero takes its place
	}

	private const int SORTMAX = 4;

	private Transform m_SortMenu;
	private Transform m_Select;
	private Transform m_Grid;

	private string[] strSortName = new string[SORTMAX];

	private int m_SelectHandle;

	private List<HeroData> m_SlotList = new List<HeroData>();
	private List<HeroData> m_DeployList = new List<HeroData>();

	private UIDraggablePanel2 m_DragScript;

	private HeroData m_HeroData;

	private DEPLOY_WAY m_Way;

	private Vector3 select_pos = new Vector3(0f, 40f, -20f);

	public static Floor floor = null;
	public static void SetFloor(Floor target) { floor = target; }

	void Awake()
	{
		m_Select = transform.FindChild("SelectObject");
		m_DragScript = transform.FindChild("List").GetComponent<UIDraggablePanel2>();
		m_Grid = transform.FindChild("List").FindChild("Grid");
	}

	/// <summary>
	/// A null hero means an empty place, giving DEPLOY mode with OnDeploy on the button. A hero on
	/// the floor gives REPLACE mode with OnReplace and its card shown.
	/// </summary>
	public void InitControl(HeroData hero)
	{
		// The marker goes back under the panel before cards are rebuilt, so it is not destroyed
		// with a card it was parented to.
		m_Select.parent = transform;

		m_HeroData = hero;

		Transform nowDeploy = transform.FindChild("NowDeploy");
		if (m_HeroData == null)
		{
			m_Way = DEPLOY_WAY.DEPLOY;

			transform.FindChild("Power").gameObject.SetActive(false);
			m_Select.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1886);
			m_Select.FindChild("Deploy").GetComponent<UIButtonMessage>().functionName = "OnDeploy";

			nowDeploy.FindChild("NoHero").gameObject.SetActive(true);
			nowDeploy.FindChild("Frame").gameObject.SetActive(false);
			nowDeploy.GetComponent<HeroCardMaker>().SetActive(false);
		}
		else
		{
			m_Way = DEPLOY_WAY.REPLACE;

			transform.FindChild("Power").gameObject.SetActive(true);
			transform.FindChild("Power").FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_HeroData.GetHeroAtkPower());
			m_Select.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(24001);
			m_Select.FindChild("Deploy").GetComponent<UIButtonMessage>().functionName = "OnReplace";

			nowDeploy.FindChild("NoHero").gameObject.SetActive(false);
			nowDeploy.FindChild("Frame").gameObject.SetActive(true);
			nowDeploy.GetComponent<HeroCardMaker>().SetActive(true);
			nowDeploy.GetComponent<HeroCardMaker>().showCard(m_HeroData);
		}
		m_Select.FindChild("Deploy").GetComponent<UIButtonMessage>().target = gameObject;

		nowDeploy.FindChild("NoHero").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(24003);
		SetButton(transform.FindChild("Button_Close"), "OnClose");
		SetButton(transform.FindChild("Button_Buy"), "OnBuy");
		// The shared panel's craft button is the gear list's; heroes are not crafted.
		transform.FindChild("Make").gameObject.SetActive(false);

		m_SortMenu = transform.FindChild("Sort");
		m_SortMenu.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1148);

		// Works on a copy, so sorting never reorders the manager's own list. The popup sends
		// OnSelectionChange when the player picks an order; the first list is built here.
		m_DeployList = new List<HeroData>(HeroMng.GetInstance().GetHeroList());

		m_DragScript.TemplatePrefab = UIMng.SELF.HeroCardObject;

		InitSortMenu();
		OnSelectionChange();
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	/// <summary>
	/// Heroes already on this floor are skipped. The user-skill floor (the first one above the
	/// base floors) takes only heroes with a user skill.
	/// </summary>
	private void AddHeroSlotList()
	{
		m_Select.parent = transform;
		m_SlotList.Clear();

		bool bUserSkillFloor = floor.GetFloorIndex() == Floor.BASE_FLOOR_COUNT;
		for (int i = 0; i < m_DeployList.Count; i++)
		{
			HeroData hero = m_DeployList[i];
			if (hero.iFloorNum == floor.GetFloorIndex())
				continue;
			if (bUserSkillFloor && hero.iUserSkillID <= 0)
				continue;
			m_SlotList.Add(hero);
		}

		// The panel calls SetGridData for each visible row, so the row count must match
		// m_SlotList.
		m_DragScript.InitEx(m_SlotList.Count, SetGridData);

		transform.FindChild("Button_Buy").gameObject.SetActive(m_SlotList.Count == 0);
		if (m_SlotList.Count > 0)
			OnSelectSlot(m_SlotList[0].iHandle);
	}

	private void SetGridData(UIListItem item, int index)
	{
		if (index >= m_SlotList.Count) return;

		// Cards are named by hero handle; HeroCard.OnSelectAtDeploy parses the name back.
		item.Target.name = m_SlotList[index].iHandle.ToString();
		item.Target.GetComponent<HeroCard>().SetCardData(m_SlotList[index], CARD_TYPE.DEPLOY);

		UpdateSelectObject();
	}

	private void UpdateSelectObject()
	{
		// Rows are recycled while scrolling; the marker shows only while its row still carries the
		// selected handle.
		if (m_SelectHandle != 0 && m_Select.parent.name.Equals(m_SelectHandle.ToString()) == false)
			m_Select.gameObject.SetActive(false);
		else
			m_Select.gameObject.SetActive(true);
	}

	private void InitSortMenu()
	{
		// The order must match the branches in OnSelectionChange.
		strSortName[0] = StringMng.GetInstance().Get(1149);
		strSortName[1] = StringMng.GetInstance().Get(1148);
		strSortName[2] = StringMng.GetInstance().Get(1316);
		strSortName[3] = StringMng.GetInstance().Get(1858);

		UIPopupList popup = m_SortMenu.GetComponentInChildren<UIPopupList>();
		popup.items.Clear();
		for (int i = 0; i < strSortName.GetLength(0); i++)
			popup.items.Add(strSortName[i]);
		popup.selection = strSortName[0];
	}

	public void OnSelectionChange()
	{
		string sortName = m_SortMenu.GetComponentInChildren<UIPopupList>().selection;

		if (strSortName[1].CompareTo(sortName) == 0)
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.TIME, m_DeployList, true);
		else if (strSortName[2].CompareTo(sortName) == 0)
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.LEVEL_D, m_DeployList, true);
		else if (strSortName[3].CompareTo(sortName) == 0)
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.ENCHANT_D, m_DeployList, true);
		else
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.GRADE, m_DeployList, true);

		AddHeroSlotList();
	}

	public void OnSelectSlot(int selectHandle)
	{
		m_SelectHandle = selectHandle;

		m_Select.gameObject.SetActive(false);
		m_Select.FindChild("Power").FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(HeroMng.GetInstance().GetHeroInfoHandle(selectHandle).GetHeroAtkPower());

		// Cards are named after hero handles, so the marker finds its card by handle.
		m_Select.parent = m_Grid.FindChild(selectHandle.ToString());
		m_Select.localPosition = select_pos;
		m_Select.gameObject.SetActive(true);
	}

	public void ResetSelect()
	{
		m_Select.parent = transform;
		m_SelectHandle = 0;
	}

	private void OnDeploy()
	{
		if (m_SelectHandle == 0)
			return;

		if (floor.IsSummonHeroMaxCount())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28305));
			return;
		}

		// A hero standing on another floor is moved; the player confirms that first and the
		// dialog calls SendDeploy on Yes.
		if (HeroMng.GetInstance().GetHeroInfoHandle(m_SelectHandle).iFloorNum != -1)
			MsgBoxMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendDeploy", string.Empty, StringMng.GetInstance().Get(1989));
		else
			SendDeploy();
	}

	/// <summary>
	/// HeroProcessor puts the hero on the floor and closes this panel when SC_HERO_FLOOR comes.
	/// </summary>
	private void SendDeploy()
	{
		CS_HERO_FLOOR packet = new CS_HERO_FLOOR(floor.GetFloorIndex(), m_SelectHandle);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_HERO_FLOOR" });
	}

	/// <summary>
	/// The server answers a swap with the pop of the old hero and the placing of the new one,
	/// which HeroProcessor already handles.
	/// </summary>
	private void OnReplace()
	{
		if (m_SelectHandle == 0)
			return;

		CS_HERO_FLOOR_REPLACE packet = new CS_HERO_FLOOR_REPLACE(floor.GetFloorIndex(), m_HeroData.iHandle, m_SelectHandle);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_HERO_FLOOR_POP", "SC_HERO_FLOOR" });
	}

	/// <summary>
	/// With no hero left to place, the button leads to the hero shop.
	/// </summary>
	private void OnBuy()
	{
		OnClose();
		UIMng.SELF.ShowStorePanel(PanelNewShopUI.CALL_TYPE.HERO, -1);
	}

	private void OnClose()
	{
		FloorMenu.GetInstance().ResetAllFloorMenu();
		UIMng.SELF.HideFloorBatch();
	}
}
