/*
 * Keeps a registry of gear objects, each tied to an integer handle, while GearIDMng records which
 * handles from 0 to 29 are in use. A caller gets a free handle from CreateHandle and passes it to
 * Add, which stores the entry and marks the handle taken; CreateHandle reserves nothing, so two
 * calls before an Add return the same number. Removing by object or by handle frees the handle,
 * and the by-handle removals also clear or destroy the gear. Lookups scan the list in order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GearInfo {
public class CGearInfo{
	/// <summary>
	/// Pairs one gear object with its handle; list elements are copies, so callers only read them.
	/// </summary>
	public struct Info{
		public GameObject m_Gear;
		int m_handle;

		public void SetInfo(GameObject gearObj, int handle, float posX, int grade){
			m_Gear = gearObj;
			m_handle = handle;
		}

		public int GetHandle(){return m_handle;}

		public GameObject GetGearObj(){
			return m_Gear;
		}

		/// <summary>
		/// Checks the IGear component exists before marking it completed.
		/// </summary>
		public void RestoreState(){
			if(m_Gear.GetComponent<IGear>())
				m_Gear.GetComponent<IGear>().SetCompleted();
		}

		public int GetGridCount(){ //지정한 기어의 그리드 갯수를 얻어옵니다.
			return m_Gear.GetComponent<IGear>().GetGridWidth();
		}
	}
	public List<Info> gearList = new List<Info>();
	GearIDMng m_GearHanelMng = new GearIDMng();

	public CGearInfo(){

	}

	public void Add(GameObject gearObj, int handle, float posX, int grade){
		Info info = new Info();
		info.SetInfo(gearObj, handle, posX, grade);
		gearList.Add(info);
		m_GearHanelMng.AddHandle(handle);
	}

	public void NameLabelCheck(){
		for(int i=0; i<gearList.Count; ++i){
			gearList[i].GetGearObj().GetComponent<IGear>().CheckNameLabel_Force();
		}
	}

	/// <summary>
	/// Frees the handle before the entry leaves the list; an object not in the list only logs.
	/// </summary>
	public void RemoveGear(GameObject gearObj){	//GameObject를 넘기면 넘어간다.
		int idx = -1;
		for(int i=0; i<gearList.Count; i++)
		{
			if(gearList[i].GetGearObj() == gearObj)
			{
				idx = i;
				m_GearHanelMng.RemoveHandle(gearList[i].GetHandle());
				break;
			}
		}

		if(idx != -1){
			gearList.RemoveAt(idx);
		}
		else
			Util.CustomLog("GearInfo.Remove :: 기어 id 오류");
	}
	
	public void RemoveGear(int handle){
		for(int i=0; i<gearList.Count; i++)
		{
			if(gearList[i].GetHandle() == handle)
			{
				if(gearList[i].GetGearObj())
				{
					m_GearHanelMng.RemoveHandle(gearList[i].GetHandle());
					gearList[i].GetGearObj().transform.GetComponent<IGear>().SetClear();
				}
				gearList.Remove(gearList[i]);
				break;
			}
		}
	}
	
	/// <summary>
	/// Same as the other by-handle removal, but destroys the gear instead of clearing it.
	/// </summary>
	public void ForceRemoveGear(int handle){
		for(int i=0; i<gearList.Count; i++)
		{
			if(gearList[i].GetHandle() == handle)
			{
				if(gearList[i].GetGearObj())
				{
					m_GearHanelMng.RemoveHandle(gearList[i].GetHandle());					
					gearList[i].GetGearObj().transform.GetComponent<IGear>().DestroyGear();
				}
				gearList.Remove(gearList[i]);
				break;
			}
		}
	}

	public int GetCount(){
		return gearList.Count;
	}

	public GameObject GetGearObj(int handle){
		try{
			foreach(Info info in gearList){
				if(info.GetHandle() == handle){
					return info.GetGearObj();
				}
			}
			return null;
		}catch{
			Util.CustomLog("GearInfo.GetGearObj :: Error");
			return null;
		}
	}

	public int GetGearHandle(GameObject gearObj){
		foreach (Info info in gearList){
			if(info.m_Gear == gearObj){
				return info.GetHandle();
			}
		}

		// Matches the manager's invalid handle value.
		return -1;
	}

	public void RepositionGear(int handle, float xPos){
		for(int i=0; i<gearList.Count; i++){
			if(gearList[i].GetHandle() == handle){
				gearList[i].RestoreState();
				break;
			}
		}
	}
	public int CreateHandle() {
		return m_GearHanelMng.CreateHandle();
	}
}
	public class GearIDMng
	{
		const int MAX_HANDLE = 30;	//최대 핸들 갯수
		const int INVALID_HANDLE = -1;
		
		private Dictionary<int, int> m_dicID = new Dictionary<int, int>();
		
		public GearIDMng()
		{
			
		}
		
		/// <summary>
		/// Returns the lowest unused handle: with 0, 1 and 3 taken it returns 2; with all 30 taken
		/// it returns -1.
		/// </summary>
		public int CreateHandle()
		{
			int handleNum = INVALID_HANDLE;
			for(int i=0; i<MAX_HANDLE; ++i)
			{
				if(!m_dicID.ContainsKey(i))
				{
					handleNum = i;
					break;
				}
			}
			
			return handleNum;
		}
		
		/// <summary>
		/// A duplicate handle makes Dictionary.Add throw, which is caught and logged, leaving the
		/// existing entry.
		/// </summary>
		public void AddHandle(int handle)
		{
			try
			{
				m_dicID.Add(handle, handle);
			}
			catch
			{
				Util.CustomLog ("GearIDMng.SetID() :: error Set ID");
			}
		}
		
		public void RemoveHandle(int handle)
		{
			// Removing an absent handle does nothing.
			m_dicID.Remove(handle);
		}
	}	
}
