/*
 * Holds one floor's heroes and gears, each keyed by its iHandle, so setting an item whose handle
 * is already present replaces it. A FloorDataTable sets itself as parent and fills or clears these
 * maps. IsMainFloor reads the parent and reports false while no parent is set.
 */
using System.Collections.Generic;
public class FloorData 
{
    private float _idx;
	private int _floorIndex;
	private Dictionary<int,HeroData> _heroList = new Dictionary<int, HeroData>();
	private Dictionary<int,GearMng.GearData> _gearList = new Dictionary<int, GearMng.GearData>();
	private int _power;
	private string _name;
	private bool _isMainFloors;
	FloorDataTable m_parentData;
	
	public FloorData(int floorIndex, float idx)
	{
		_floorIndex = floorIndex;
        _idx = idx;
	}
	
	public void SetParentData(FloorDataTable data)
	{
		m_parentData = data;
	}
	
	public bool IsMainFloor()
	{
        return m_parentData != null && m_parentData.IsMainFloors();
	}
	
	public int GetFloorIndex()
	{
		return _floorIndex;
	}
    public float GetIdx()
    {
        return _idx;
    }
	public HeroData GetHeroTable(int handle)
	{
		// Returns null for an unknown handle instead of throwing.
		return _heroList.ContainsKey(handle)?_heroList[handle]:null;
	}
	public List<HeroData> GetHeros()
	{
        // Copies the values into a new list, so a caller can add to or remove from the result
        // without changing this floor's map.
        List<HeroData> heroList = new List<HeroData>();
		foreach(HeroData heroData in _heroList.Values){
            heroList.Add(heroData);
		}
		return heroList;
	}
	
	public void ClearHeros()
	{
		_heroList.Clear();
	}
	
	public void RemoveHero(int handle)
	{
		// The ContainsKey check makes removing an unknown handle a silent no-op.
		if(_heroList.ContainsKey(handle)){
			_heroList.Remove(handle);
		}
	}
	
	public void SetHeroData(HeroData heroData)
	{
        _heroList[heroData.iHandle] = heroData;
	}
	
	#region 机关相关
	public List<GearMng.GearData> GetGears()
	{
        List<GearMng.GearData> GearList = new List<GearMng.GearData>();
		foreach(GearMng.GearData gear in _gearList.Values){
            GearList.Add(gear);
		}
		return GearList;
	}
	
	public void ClearGears()
	{
		_gearList.Clear();
	}
	
	public void SetGearData(GearMng.GearData gear)
	{
        _gearList[gear.iHandle] = gear;
	}
	
	public void RemoveGear(int handle)
	{
		if(_gearList.ContainsKey(handle)){
			_gearList.Remove(handle);
		}
	}
	#endregion
}
