/*
 * Builds the stack of floor objects under a UITable and keeps the static counter that names and
 * numbers them. Start runs as a coroutine that adds the three base floors, one per frame.
 * SetGuardianFloors rebuilds the summon floors from a server table, and AddFloor_GUARDIAN adds
 * single summon floors. Each insertion creates a child from a prefab, names it from nIndex,
 * repositions the table, wires the drag camera, numbers the Floor and then decrements nIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class FloorGrid : MonoBehaviour
{
    public GameObject floorBase;
    public GameObject floorGold;
    public GameObject floorMetal;
    public GameObject floorFood;
    public GameObject floorQuest;
    public GameObject floorSummon;

    public UIDraggableCamera draggableCamera;
    
    public static GameObject g_FloorGrid = null;
    public static GameObject g_AllowLeft = null;
    public static GameObject g_AllowRight = null;
    static UITable m_uiTable;

    /// <summary>
    /// Shared by every instance: counts down as floors are added, so each new child gets a smaller
    /// key than the one before it.
    /// </summary>
    static int nIndex = 99;  // key index for floor
	int	nBaseFloor = 0;                   // count for base floor
	
	public static void Reset()
	{
		if( m_uiTable != null ) {
			m_uiTable.Reposition();
		}

		// Rewinds the counter to just past the base floors; with a BASE_FLOOR_COUNT of 3, the next
		// floor is named "196" and AddFloor numbers it 4.
		nIndex = (99 - Floor.BASE_FLOOR_COUNT);		// reset default key index
	}	

	void Awake ()
    {
        g_FloorGrid = transform.FindChild("Sprite-fGrid").gameObject;
        g_AllowLeft = transform.FindChild("LEFT").gameObject;
        g_AllowRight = transform.FindChild("RIGHT").gameObject;

		m_uiTable = GetComponent<UITable> ();
	}
	
	public void AddFloor_Packet( bool bUseCristal )
	{
		// Asks for the next floor number, one more than the floors in Floor.instances, and waits
		// for the SC_MAKEDONEFLOOR reply.
		CS_MAKEFLOOR _packet = new CS_MAKEFLOOR(Floor.instances.Count+1, bUseCristal);
		ConnectMng.GetInstance().SendPacket(_packet, new string[]{"SC_MAKEDONEFLOOR"});
	}
	
	public void AddFloor_GUARDIAN(FloorData data)
	{
        GameObject go = AddFloor(floorSummon);
        Floor gridFloor = go.GetComponent<Floor>();

		gridFloor.updateGearButtons ();

		// 건물 생성 이펙트 
		gridFloor.StartEffect();

		// 기존 데이타 셋팅한다.
		if(gridFloor != null)
			gridFloor.SetData(data, data.IsMainFloor());
	}
	
	IEnumerator Start()
	{
        nIndex = 99;		// reset default key index

        GameObject[] floorPrefabs = new GameObject[] { floorFood, floorGold, floorBase };
        nBaseFloor = floorPrefabs.Length;
        
		// Returning the inner enumerator lets Unity run the loading as a coroutine, adding one
		// floor per frame.
		return DoLoadingResourceFloor( floorPrefabs );
	}
	
	IEnumerator DoLoadingResourceFloor( GameObject[] floorPrefabs )
	{
		for (int i = 0; i < floorPrefabs.Length; i++)
		{
			AddFloor(floorPrefabs[i]);
			nBaseFloor--;
			yield return null;
		}

		yield break;
	}

	GameObject AddFloor( GameObject itemPrefab )
	{
		GameObject item = NGUITools.AddChild(gameObject, itemPrefab);

		// Name is nIndex+100 padded to three digits: 99 gives "199" and 98 gives "198". The
		// padding keeps string order equal to numeric order.
		item.name = string.Format("{0:D3}", (nIndex + 100));
		
		m_uiTable.Reposition ();
		
		item.GetComponent<UIDragCamera>().draggableCamera = draggableCamera;
		Floor floor = item.GetComponent<Floor>();
		floor.Init();
		Util.CustomLog("AddFloor( " + floor + ")" + itemPrefab + ">>>" + nIndex);
		// The floor number mirrors the key: 100 - 99 = 1 and 100 - 98 = 2. So the food, gold and
		// base prefabs from Start become floors 1, 2 and 3.
		floor.SetFloor(100 - nIndex);
        floor.SetBuildStart();
		nIndex--;
		return item;
	}
	
	public void SetGuardianFloors( FloorDataTable table )
	{	
		if (table != null)
		{
			// A table that fails its own check forces a logout before anything is reset, so the
			// current floors stay as they are.
			if( !table.CheckData() )
			{
				Util.CustomLogError( "数据异常--------" );
				GameMng.GetInstance().ShowForceLogoutDialog( StringMng.GetInstance().Get( 27151 ) );
				return;
			}
		}
		
		Floor.Reset();
		Reset();

		if (table == null)
			return;

		List<Floor> floors = new List<Floor>();
		
		// Stair 3 must already exist at this point, because it receives the table's tree-floor
		// heroes.
		Floor floor = Floor.GetFloorByStair( 3 );	// set heros in the floor3. 
		Util.CustomLog("--------------------------------------------------heroData.TreeFloorHeros()=" + table.TreeFloorHeros().Count);
		floor.SetHeros(table.TreeFloorHeros(), table.IsMainFloors());
		
		foreach (FloorData data in table.Items)
		{
			Floor item = LoadGridItem_GUARDIAN(data);
			if (item != null) 
				floors.Add(item);
		}

		// Gears are applied in a second pass, only after every floor in the table has been
		// created.
		for (int i = 0; i < floors.Count; i++)
		{
			floors[i].SetGears(floors[i].GetFloorData().GetGears());
		}
	}
	
	public Floor LoadGridItem_GUARDIAN( FloorData data )
	{
		Floor floor = LoadGridItem(floorSummon, data.GetFloorIndex(), data.GetIdx());
		if (floor != null)
			floor.SetData(data, data.IsMainFloor());
		return floor;
	}

	public Floor LoadGridItem_GUARDIAN(int _floor, float _fWharfPos)
	{
		return LoadGridItem(floorSummon, _floor, _fWharfPos);
	}

	Floor LoadGridItem( GameObject itemPrefab , int _floor, float _fWharfPos )
	{
		GameObject item = NGUITools.AddChild(gameObject, itemPrefab);
		// Unlike AddFloor, the floor number comes from the caller and SetBuildStart is not called.
		// nIndex still advances, so names stay distinct.
		item.name = string.Format("{0:D3}", (nIndex + 100));

        m_uiTable.Reposition();
		
		item.GetComponent<UIDragCamera>().draggableCamera = draggableCamera;
		Floor floor = item.GetComponent<Floor>();
		floor.Init();
		floor.SetFloor(_floor);

        nIndex--;
		
        return floor;
	}	
}
