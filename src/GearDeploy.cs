/*
 * Drives the floor placement panel, which lists gears to put on a floor or to swap with a gear
 * already placed. InitControl picks DEPLOY or REPLACE mode from whether a placed gear is passed,
 * fills the labels and copies GearMng's gear list. The visible slots are built when
 * OnSelectionChange sorts that copy and calls ReloadGearList, which filters it into m_SlotList and
 * gives the count to the draggable panel. The panel calls SetGridData for each item, and one
 * selection marker is moved onto the chosen item. The static floor must be set through SetFloor
 * before the list is built or any action runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GearDeploy : MonoBehaviour {
	
	/// <summary>
	/// Number of sort options; it fixes the length of strSortName and the loop count in
	/// InitSortMenu.
	/// </summary>
	private const int SORTMAX = 4;

	private Transform m_SortMenu;
	private Transform m_Select;
	private Transform m_Grid;
	
	/// <summary>
	/// Sort labels in popup order. OnSelectionChange matches the popup text against these to pick
	/// the sort key.
	/// </summary>
	private string[] strSortName = new string[SORTMAX];

	/// <summary>
	/// Handle of the selected gear; 0 means nothing is selected, which is what ResetSelect sets.
	/// </summary>
	private int m_SelectHandle;

	/// <summary>
	/// Filtered gears shown in the grid, at the same indexes as the panel's items.
	/// </summary>
	private List<GearMng.GearData> m_SlotList	= new List<GearMng.GearData>();
	/// <summary>
	/// Sorted copy of GearMng's gear list; AddGearSlotList filters from this.
	/// </summary>
	private List<GearMng.GearData> m_DeployList	= new List<GearMng.GearData>();

	private UIDraggablePanel2 m_DragScript;
	
	private GearMng.GearData m_GearTable;
	
	private HeroDeploy.DEPLOY_WAY m_Way;
	
	private int m_iGearCount				= -1;

	/// <summary>
	/// Local offset of the selection marker inside the chosen grid item.
	/// </summary>
	private Vector3 select_pos = new Vector3(0f, 40f, -20f);
	
	/// <summary>
	/// Target floor, shared with GearItem.OnBatch. The filter, OnDeploy, SendDeploy and OnBuy all
	/// read it.
	/// </summary>
	public static Floor floor = null;
	public static void SetFloor(Floor target) { floor = target; }

	void Awake()
	{
		m_Select		= transform.FindChild("SelectObject");
		m_DragScript	= transform.FindChild("List").GetComponent<UIDraggablePanel2>();
		m_Grid			= transform.FindChild("List").FindChild("Grid");
	}

	/// <summary>
	/// Pass null to place a new gear on floor, or pass an already placed gear to replace it. The
	/// Deploy button's UIButtonMessage is rebound to OnDeploy or OnReplace, so one button serves
	/// both modes.
	/// </summary>
	public void InitControl(GearMng.GearData gear)
	{
		// Moves the marker back under the panel before cards below are destroyed or rebuilt.
		if ( m_Select != null)
		{			
			m_Select.parent  = transform;
		}
		
		m_GearTable = gear;
		
		if (m_GearTable == null)
		{
			m_Way = HeroDeploy.DEPLOY_WAY.DEPLOY;
			
			transform.FindChild("Power").gameObject.SetActive (false);
			
			m_Select.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1886);
			m_Select.FindChild("Deploy").GetComponent<UIButtonMessage>().functionName = "OnDeploy"; 
			
			transform.FindChild("NowDeploy").FindChild("NoHero").gameObject.SetActive (true);
			transform.FindChild("NowDeploy").FindChild("Frame").gameObject.SetActive (false);
			transform.FindChild("NowDeploy").FindChild("Floor").gameObject.SetActive (false);
			
			// Destroys the first HeroCard and the first GearCard found under this panel, at most
			// one of each.
			HeroCard oldHeroCard = gameObject.GetComponentInChildren<HeroCard>();
			GearCard oldGearCard = gameObject.GetComponentInChildren<GearCard>();
			
			if ( oldHeroCard != null )
				NGUITools.DestroyImmediate(oldHeroCard.gameObject);

			if ( oldGearCard != null )
				NGUITools.DestroyImmediate(oldGearCard.gameObject);		
		}
		
		// 배치된 기어가 있는 경우 교체
		else
		{
			m_Way = HeroDeploy.DEPLOY_WAY.REPLACE;
			
			transform.FindChild("Power").gameObject.SetActive (true);
			
			m_Select.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(24001);
			// Shows the gear being replaced in the NowDeploy slot.
			transform.FindChild("NowDeploy").GetComponent<PrefabMaker>().AddGearCard(m_GearTable, GearCard.CALL_TYPE.NONE); //AddGearCard
			
			transform.FindChild("Power").FindChild("Label").GetComponent<UILabel>().text = m_GearTable.GetAtkPower().ToString();
			
			m_Select.FindChild("Deploy").GetComponent<UIButtonMessage>().functionName = "OnReplace";
			
			transform.FindChild("NowDeploy").FindChild("NoHero").gameObject.SetActive (false);
			transform.FindChild("NowDeploy").FindChild("Frame").gameObject.SetActive (true);
			transform.FindChild("NowDeploy").FindChild("Floor").gameObject.SetActive (true);
			
			transform.FindChild("NowDeploy").FindChild("Floor").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(24004);
		}

		m_SortMenu		= transform.FindChild("Sort");
		m_SortMenu.FindChild ("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1148);	
		
		transform.FindChild("NowDeploy").FindChild("NoHero").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(24003);
		transform.FindChild("Make").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1905);
		transform.FindChild("Make").gameObject.SetActive(true);
		transform.FindChild("Button_Buy").gameObject.SetActive(true);
		
		// Copied, so sorting reorders only this panel's list and not GearMng's own list.
		m_DeployList = new List<GearMng.GearData>(GearMng.GetInstance().GetGearList());

		// Every grid item is built from UIMng's gear card prefab.
		m_DragScript.TemplatePrefab = UIMng.SELF.GearCardObject;	
		
		InitSortMenu();
	}	
	
	/// <summary>
	/// Rebuilds m_SlotList from m_DeployList. REPLACE mode drops the replaced gear and every gear
	/// on its floor. DEPLOY mode drops gears already on the target floor. The last check drops
	/// target-floor gears in both modes. Example: REPLACE on floor 5 with target floor 7 keeps
	/// gears on neither floor 5 nor floor 7.
	/// </summary>
	private void AddGearSlotList()
	{
		if(	m_Select != null)
		{			
			m_Select.parent  = transform;
		}
		
		ClearSlot();
		
		for( int i = 0; i < m_DeployList.Count; i++)
		{
			if( m_Way == HeroDeploy.DEPLOY_WAY.REPLACE &&
				(m_DeployList[i].iHandle == m_GearTable.iHandle || m_DeployList[i].iFloorIndex == m_GearTable.iFloorIndex))
				continue;
			
			if(m_Way == HeroDeploy.DEPLOY_WAY.DEPLOY &&
				m_DeployList[i].iFloorIndex == floor.GetFloorIndex())
				continue;
			
			if( m_DeployList[i].iFloorIndex != floor.GetFloorIndex())
			{
				m_SlotList.Add (m_DeployList[i]);
			}
		}

		m_iGearCount = m_SlotList.Count;
		// The panel creates this many items and fills each one through SetGridData.
		m_DragScript.InitEx (m_iGearCount, SetGridData);
		
		// Selects the first gear so the marker starts on a valid handle. With an empty list,
		// m_SelectHandle keeps its old value.
		if(m_SlotList.Count > 0)
		{
			OnSelectSlot(m_SlotList[0].iHandle);
		}
	}

	private void ClearSlot()
	{
		m_SlotList.Clear();
	}

	/// <summary>
	/// Callback from the draggable panel. Naming the item after its handle lets OnSelectSlot find
	/// it with m_Grid.FindChild. Indexes past the end of m_SlotList are ignored.
	/// </summary>
	private void SetGridData( UIListItem item, int index) 
	{
		if( index >= m_SlotList.Count) return;
		
		item.Target.name = m_SlotList[index].iHandle.ToString();
		item.Target.GetComponent<GearCard>().SetCardData(m_SlotList[index], GearCard.CALL_TYPE.DEPLOY);
		
		UpdateSelectObject();
	}

	private void UpdateSelectObject()
	{		
		// Hides the marker when a gear is selected and the item holding the marker now carries
		// another handle, as happens once SetGridData renames that item. With handle 0 the marker
		// stays visible.
		if(	m_SelectHandle != 0 && m_Select.parent.name.Equals(m_SelectHandle.ToString()) == false)
		{
			m_Select.gameObject.SetActive(false);
		}
		else
		{
			m_Select.gameObject.SetActive(true);
		}
	}			

	//정렬 메뉴 초기화
	private void InitSortMenu()
	{
		strSortName[0] = StringMng.GetInstance().Get(1149);
		strSortName[1] = StringMng.GetInstance().Get(1148);
		strSortName[2] = StringMng.GetInstance().Get(1316);
		strSortName[3] = StringMng.GetInstance().Get(1858);

		// Cleared first so that repeated InitControl calls don't duplicate the entries.
		m_SortMenu.GetComponentInChildren<UIPopupList>().items.Clear();

		for(int i=0; i<strSortName.GetLength(0); i++)
		{
			m_SortMenu.GetComponentInChildren<UIPopupList>().items.Add(strSortName[i]);
		}
		m_SortMenu.GetComponentInChildren<UIPopupList>().Init();
	}
	
	// 정렬 선택 실행
	public void OnSelectionChange () 
	{	
		// Text that matches none of the names falls back to grade order; every branch passes true.
		string sortName = m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;
		
		if(strSortName[0].CompareTo(sortName) == 0)
		{
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.GRADE, m_DeployList, true);
		}
		else if(strSortName[1].CompareTo(sortName) == 0)
		{
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.TIME, m_DeployList, true);
		}
		else if(strSortName[2].CompareTo(sortName) == 0)
		{
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.LEVEL, m_DeployList, true);
		}			
		else if(strSortName[3].CompareTo(sortName) == 0)
		{		
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.ENCHANT, m_DeployList, true);
		}
		else
		{
			GearMng.GetInstance().RunSort(GearMng.GEAR_SORT.GRADE, m_DeployList, true);
		} 

		// While the tutorial runs, grade order is forced whatever was chosen.
		if (NewTutorialMng.bRunning) {
			m_SortMenu.GetComponent<UIPopupList> ().selection = strSortName [0];
			sortName = strSortName [0];
			GearMng.GetInstance ().RunSort (GearMng.GEAR_SORT.GRADE, m_DeployList, true);
		}

		// The grid is rebuilt from the newly sorted m_DeployList.
		ReloadGearList();
	}			
	
	/// <summary>
	/// Moves the marker onto the grid item named after selectHandle and shows that gear's power.
	/// </summary>
	public void OnSelectSlot(int selectHandle)
	{
		m_SelectHandle = selectHandle;
		
		// The marker is hidden while it is moved to its new parent and position, then shown again.
		m_Select.gameObject.SetActive(false);
		
		m_Select.FindChild("Power").FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat( GearMng.GetInstance().GetGearInfoHandle(selectHandle).GetAtkPower() );

		m_Select.parent = m_Grid.FindChild(selectHandle.ToString());
		m_Select.localPosition = select_pos;
		m_Select.gameObject.SetActive(true);
	}

	/// <summary>
	/// Parks the marker under the panel and clears the selection.
	/// </summary>
	public void ResetSelect()
	{
		m_Select.parent	= transform;
		m_SelectHandle	= 0;
	}

	/// <summary>
	/// Deploy handler, called by name through UIButtonMessage. A floor holding 3 or more gears
	/// shows a message instead. A gear whose iFloorIndex isn't 255 first gets a yes/no prompt, and
	/// yes calls SendDeploy by name.
	/// </summary>
	private void OnDeploy()
	{
		if(floor.GetGearCount() >= 3)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(28305) );
		}
		else
		{
			GearMng.GearData data = GearMng.GetInstance().GetGearInfoHandle(m_SelectHandle);
			
			if(data.iFloorIndex != 255)
			{
				MsgBoxMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "SendDeploy", string.Empty, 
				                                            StringMng.GetInstance().Get (1989));
			}
			else
			{
				SendDeploy();
			}
		}
	}

	/// <summary>
	/// Places the selected gear on the target floor using its handle, ID, level and limit values,
	/// then closes the placement panel.
	/// </summary>
	private void SendDeploy()
	{
		GearMng.GearData data = GearMng.GetInstance().GetGearInfoHandle(m_SelectHandle);
		
		FloorMenu.GetInstance().DisableButtons();

		floor.AddGear(data.iHandle, data.iID, data.LvLogic, data.LimitLogic);

		UIMng.SELF.HideFloorBatch();
	}
	
	/// <summary>
	/// Sends the outgoing and incoming handles, the floor, and the outgoing gear's current x
	/// position, looked up by stair index. SC_GEAR_FLOOR_REPLACE is the reply it waits for, and the
	/// panel closes right after sending.
	/// </summary>
	private void OnReplace()
	{
		//외부 기어와 층 내부의 기어 교체
		CS_GEAR_FLOOR_REPLACE pakcet = new CS_GEAR_FLOOR_REPLACE( m_GearTable.iHandle, 
		                                                         m_SelectHandle,
		                                                         m_GearTable.iFloorIndex,
		                                                         Floor.GetFloorByStair(m_GearTable.iFloorIndex).GetGear(m_GearTable.iHandle).transform.position.x);
		ConnectMng.GetInstance().SendPacket( pakcet, new string[] { "SC_GEAR_FLOOR_REPLACE" } );

		UIMng.SELF.HideFloorBatch();
	}	

	/// <summary>
	/// Opens the gear store with -1 as the floor, while OnBuy passes the target floor's index.
	/// </summary>
	private void OnMake()
	{
		FloorMenu.GetInstance().ResetAllFloorMenu();
		UIMng.SELF.HideFloorBatch();

		UIMng.SELF.ShowStorePanel (PanelNewShopUI.CALL_TYPE.G_DEPLOY, -1);
	}

	private void OnClose()
	{
		FloorMenu.GetInstance().ResetAllFloorMenu();
		
		UIMng.SELF.HideFloorBatch();
	}	
	
	public void RefreshGear()
	{
		// Redraws the visible items without filtering again.
		m_DragScript.RefreshItem();
	}

	// 아이템 갱신처리
	public void ReloadGearList()
	{
		ClearSlot();
		AddGearSlotList();
	}
	
	// 미배치 기어 없는 경우 구매 진행
	private void OnBuy()
	{
		// Closing first resets the floor menus and hides this panel before the store opens.
		OnClose();
		UIMng.SELF.ShowStorePanel (PanelNewShopUI.CALL_TYPE.G_DEPLOY, floor.GetFloorIndex());
	}

	private void OnHome()
	{
		OnClose();
	}

	private void OnCount()
	{
		// Shows a fixed message and changes no state.
		MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1999));
	}
}
