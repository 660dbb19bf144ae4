/*
 * Keeps the full hero and gear maps for a set of floors, plus a list of floors sorted by floor
 * index, and hands each hero and gear to the FloorData whose index matches its floor number.
 * Heroes whose floor number is 3 go into a separate tree-floor list instead. Data can arrive in
 * pieces: the three load flags are set independently, and each setter call that leaves all three
 * true runs FillingData to rebuild every floor from the maps. After that, the Insert and Remove
 * methods keep the maps and the per-floor copies in step.
 */
using System.Collections.Generic;

public class FloorDataTable
{
    protected bool _isMainFloors;
    private bool _heroLoadFinished = false;
	private bool _gearLoadFinished = false;
	private bool _floorLoadFinished = false;
	public int nTotalFloorCount;
	public int nTotalGearCount;
	private List<FloorData> _items = new List<FloorData>();
    private List<HeroData> _treeFloorHeros = new List<HeroData>();
    private Dictionary<int, GearMng.GearData> m_gearDict = new Dictionary<int, GearMng.GearData>();
    private Dictionary<int, HeroData> m_heroDict = new Dictionary<int, HeroData>();

    #region 构造函数

    public FloorDataTable(bool bMainFloors)
    {
        _isMainFloors = bMainFloors;
    }

    /// <summary>
    /// Builds a complete table in one step. The maps are adopted by reference and the tree list is
    /// rebuilt before any floor is added, so each AddFloor call can fill its floor from maps that
    /// are already set.
    /// </summary>
    public FloorDataTable(List<FloorData> floors, bool beMainFloors, Dictionary<int, HeroData> heros, Dictionary<int, GearMng.GearData> gears)
    {
        _isMainFloors = beMainFloors;
        SetFloorHeros(heros);
        SetFloorGears(gears);
        FillingTreeFloorHeros();
        for (int i = 0; i < floors.Count; i++)
        {
            AddFloor(floors[i], true);
        }
    }
	#endregion 
	
	#region 数据检查
	/// <summary>
	/// Fails when there are no floors, or when any floor holds more than two heroes or more than
	/// three gears. For example, a floor with 3 heroes makes this return false.
	/// </summary>
	public bool CheckData()
	{
		if(_items == null || _items.Count == 0){
			return false;
		}
		for(int i=0;i<_items.Count;i++)
		{
			if(_items[i].GetHeros().Count > 2 || _items[i].GetGears().Count >3)
			{
				return false;
			}
		}
		return true;
	}
	#endregion
	
	#region 数据读取状态标示
	public bool HeroLoadFinished
	{
		get{
			return _heroLoadFinished;
		}
		set{
			this._heroLoadFinished = value;
			if(DataLoadFinished()){
				FillingData();
			}
		}
	}
	
	public bool GearLoadFinished
	{
		get{
			return _gearLoadFinished;
		}
		set{
			this._gearLoadFinished = value;
			if(DataLoadFinished()){
				FillingData();
			}
		}
	}
	
	public bool FloorLoadFinished
	{
		get{
			return _floorLoadFinished;
		}
		set{
			this._floorLoadFinished = value;
			if(DataLoadFinished()){
				FillingData();
			}
		}
	}
	
	public bool DataLoadFinished()
	{
		return this._heroLoadFinished && this._gearLoadFinished && this._floorLoadFinished;
	}
	#endregion
	
	#region 公共接口
	public List<FloorData> Items
	{
		get{
			return _items;
		}
	}
	
	public bool IsMainFloors()
	{
		return _isMainFloors;
	}
	
	public List<HeroData> TreeFloorHeros()
	{
		return _treeFloorHeros;
	}
	
	/// <summary>
	/// Replaces the map reference without refilling anything. Floors see the new map only after
	/// FillingData runs or a floor is added with filling.
	/// </summary>
	public void SetFloorHeros(Dictionary<int, HeroData> heros)
	{
        m_heroDict = heros;
	}
    /// <summary>
    /// Updates only the map, unlike InsertFloorHero. No floor and no tree list is touched until
    /// FillingData runs.
    /// </summary>
    public void SetFloorHero(HeroData heroData)
    {
        m_heroDict[heroData.iHandle] = heroData;
    }
    public void SetFloorGears(Dictionary<int, GearMng.GearData> gears)
	{
        m_gearDict = gears;
	}
	
	public int GearCount{
		get{
			return m_gearDict.Values.Count;
		}
	}
	
	public int HeroCount
	{
		get{
			return m_heroDict.Values.Count;
		}
	}
	public int FloorCount
	{
		get{
			return _items.Count;
		}
	}
	
	/// <summary>
	/// Searches by floor index, not by list position, and returns null when no floor has that
	/// index.
	/// </summary>
	public FloorData GetFloor(int index)
	{
		for(int i=0;i<_items.Count;i++)
		{
			if(_items[i].GetFloorIndex() == index)
			{
                return _items[i];
			}
		}
		return null;
	}

	private HeroData GetFloorHero(int iHandle)
	{
        if (m_heroDict.ContainsKey(iHandle))
        {
            return m_heroDict[iHandle];
        }
        return null;
	}
    GearMng.GearData GetFloorGear(int iHandle)
	{
        if (m_gearDict.ContainsKey(iHandle))
        {
            return m_gearDict[iHandle];
        }
        return null;
	}

    /// <summary>
    /// Inserting the same instance again does nothing. A different object with the same handle is
    /// first removed from the floor or tree list of its own floor number, so a hero moved to
    /// another floor leaves no stale copy behind.
    /// </summary>
    public void InsertFloorHero(HeroData hero)
	{
		HeroData oldHeroData = GetFloorHero(hero.iHandle);
		if(oldHeroData != null){
			if(oldHeroData == hero){
				return;
			}
			RemovFloorHero(oldHeroData);
		}
        m_heroDict[hero.iHandle] = hero;
		// A floor-3 hero goes only into the tree list and into no FloorData. Any other hero is
		// placed only if its floor is already in the table.
		if(hero.iFloorNum == 3){
			_treeFloorHeros.Add(hero);
		}else{
			FloorData floorData = GetFloor(hero.iFloorNum);
			if(floorData != null){
				floorData.SetHeroData(hero);
			}
		}
	}
	public void RemovFloorHero(HeroData hero)
	{
		// Does nothing for an unknown handle. The floor it clears is found from the passed hero's
		// iFloorNum, not from the stored entry.
		if (m_heroDict.ContainsKey(hero.iHandle))
		{
			if(hero.iFloorNum == 3){
				if(_treeFloorHeros.Contains(hero)){
					_treeFloorHeros.Remove(hero);
				}
                m_heroDict.Remove(hero.iHandle);
			}else{
				FloorData floorData = GetFloor(hero.iFloorNum);
				if(floorData != null){
					floorData.RemoveHero(hero.iHandle);
				}
                m_heroDict.Remove(hero.iHandle);
			}
		}
	}


    /// <summary>
    /// Follows the same replace-then-insert pattern as InsertFloorHero, without any special floor.
    /// </summary>
    public void InsertFloorGear(GearMng.GearData gear)
    {
        GearMng.GearData oldGear = GetFloorGear(gear.iHandle);
        if (oldGear != null)
        {
            if (oldGear == gear)
            {
                return;
            }
            RemoveFloorGear(oldGear);
        }
        m_gearDict[gear.iHandle] = gear;

        FloorData floorData = GetFloor(gear.iFloorIndex);
        if (floorData != null)
        {
            floorData.SetGearData(gear);
        }
    }

    public void RemoveFloorGear(GearMng.GearData gear)
    {
        if (m_gearDict.ContainsKey(gear.iHandle))
        {
            m_gearDict.Remove(gear.iHandle);
            FloorData floorData = GetFloor(gear.iFloorIndex);
            if (floorData != null)
            {
                floorData.RemoveGear(gear.iHandle);
            }
        }
    }

    public void SetFloorGear(GearMng.GearData gearData)
	{
        m_gearDict[gearData.iHandle] = gearData;
	}
	
	/// <summary>
	/// Relies on _items being sorted ascending, so the last entry holds the largest index. Returns
	/// -1 when there are no floors.
	/// </summary>
	public int GetMaxFloorId()
	{
		if(_items == null || _items.Count == 0){
			return -1;
		}
		return _items[_items.Count-1].GetFloorIndex();
	}
	
	/// <summary>
	/// A duplicate floor index is logged and the floor is ignored, and it is not parented. Passing
	/// false skips filling, leaving the floor empty until FillingData runs.
	/// </summary>
	public void AddFloor(FloorData data, bool bFillingData = true)
	{
		if(HasFloor(data.GetFloorIndex()))
		{
			Util.CustomLogError("楼层"+data.GetFloorIndex()+"已经存在！");
			return;
		}
		data.SetParentData(this);
		if(bFillingData)
		{
			FillingHeros(data);
			FillingGears(data);
		}
        // Keeps _items in ascending order. For example, with indexes 1, 2 and 5, adding 4 inserts
        // it at position 2, before 5. A floor larger than all others is appended.
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].GetFloorIndex() > data.GetFloorIndex())
            {
                _items.Insert(i, data);
                return;
            }
        }

        _items.Add(data);
	}
	
	/// <summary>
	/// Rebuilds every floor and the tree list from the current maps. The load-flag setters call it
	/// once all three flags are true.
	/// </summary>
	public void FillingData()
	{
         for(int i=0;i<_items.Count;i++)
		 {
              FillingHeros(_items[i]);
              FillingGears(_items[i]);
		 }
         FillingTreeFloorHeros();
	}
	
	private void FillingHeros(FloorData floorData)
	{
        // Clears the floor first, so a hero that has moved off this floor does not remain after a
        // refill.
        floorData.ClearHeros();
        foreach (HeroData hero in m_heroDict.Values)
        {
            if (hero.iFloorNum == floorData.GetFloorIndex())
            {
                floorData.SetHeroData(hero);
            }
        }
	}
	
	private void FillingGears(FloorData floorData)
	{
		floorData.ClearGears();

        foreach (var item in m_gearDict.Values)
        {
            if (item.iFloorIndex == floorData.GetFloorIndex())
            {
                floorData.SetGearData(item);
            }
        }
        Util.CustomLog("楼层"+floorData.GetFloorIndex()+"的机关数量："+floorData.GetGears().Count);
	}
	
	private void FillingTreeFloorHeros(){
		// Cleared before rescanning, so repeated rebuilds do not add duplicates.
		_treeFloorHeros.Clear();
        foreach (HeroData hero in m_heroDict.Values)
		{
            if (hero.iFloorNum == 3)
            {
                _treeFloorHeros.Add(hero);
            }
		}
	}
	#endregion

	public bool HasFloor(int floorIndex)
	{
		for(int i=0;i<_items.Count;i++)
		{
			if(_items[i].GetFloorIndex() == floorIndex)
			{
				return true;
			}
		}
		return false;
	}
}
