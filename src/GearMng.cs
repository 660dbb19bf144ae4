using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's gears (traps) by handle, in one list the screens sort. A gear's floor index is 255
/// while it lies in the bag.
/// </summary>
public class GearMng
{
	public enum GEAR_SORT { GRADE, TIME, LEVEL, ENCHANT }
	public enum SORT_UI { MANAGE }

	private const int BAG = 255;

	/// <summary>
	/// Exp from level 1 to 2 by grade (column GearLv2Exp of Evolutioncost, read with the hero costs).
	/// </summary>
	public static int[] m_Lv2Exp = new int[(int)GearTable.GEARGRADE.MAX];

	/// <summary>
	/// One owned gear. Logic values are the server's; Show values are what the cards print.
	/// </summary>
	public class GearData
	{
		public GearTable.Gears m_GearXML;
		public int iHandle;
		public int iID;
		public int iFloorIndex = BAG;
		public float fGearPos;
		public int LvLogic = 1;
		public int iLvShow = 1;
		public int LimitLogic;
		public int iLimitShow;
		public int iExp;
		public int iNextExp;
		public long lMakeTime;
		public float fDamageShow;
		public float fCriticalShow;

		public GearData(GearTable.Gears xml)
		{
			m_GearXML = xml;
			iID = xml.id;
		}

		/// <summary>
		/// Level and enchant; exp values below 0 keep the current ones.
		/// </summary>
		public void SetLevel(int lv, int limit, int exp, int nextExp)
		{
			LvLogic = lv;
			LimitLogic = limit;
			if (exp >= 0)
				iExp = exp;
			if (nextExp >= 0)
				iNextExp = nextExp;
			iLvShow = Mathf.Min(LvLogic, m_GearXML.nEndLv);
			iLimitShow = Mathf.Clamp(LimitLogic, 0, UiString.Enchant.Length - 1);
			GearUpTable.LevelTable up = GearUpTable.GetInstance().GetData(iID);
			fDamageShow = StatusCalculator.GetGearDamage(LvLogic, up.m_fDamage, LimitLogic);
			fCriticalShow = StatusCalculator.GetGearCritical(LvLogic, up.m_fCriticalrate, LimitLogic);
		}

		public int GetId()
		{
			return iID;
		}

		public int GetAtkPower()
		{
			return (int)(fDamageShow + fCriticalShow);
		}

		/// <summary>
		/// Seconds between attacks, from the gear's Interval.
		/// </summary>
		public string GetGearAttackSpeed()
		{
			return GearUpTable.GetInstance().GetData(iID).m_fInterval.ToString("0.0");
		}

		public string GetGearGradeColorTag()
		{
			return HeroData.Grade_ColorTag[Mathf.Clamp((int)m_GearXML.GearGrade, 0, HeroData.Grade_ColorTag.Count - 1)];
		}

		public bool IsMaxLv()
		{
			return LvLogic >= m_GearXML.nEndLv;
		}

		public bool isMaxLimit()
		{
			return LimitLogic >= ConstValueTable.GetInstance().GetMaxEnchant();
		}

		/// <summary>
		/// A level-up costs iNextExp gold and stops at the gear's and the account's level caps.
		/// </summary>
		public bool CanLvUp()
		{
			if (IsMaxLv() || LvLogic >= PlayerData.CURRENTPLAYER.GetMaxGearLv())
				return false;
			return iNextExp <= PlayerData.CURRENTPLAYER.Gold;
		}

		/// <summary>
		/// Enchant takes another bagged gear of the same kind as material.
		/// </summary>
		public bool CanEnchant()
		{
			if (isMaxLimit())
				return false;
			foreach (GearData gear in GetInstance().GetGearList())
			{
				if (gear.iHandle != iHandle && gear.iID == iID && gear.iFloorIndex == BAG)
					return true;
			}
			return false;
		}

		public bool isMaxEvolution()
		{
			return m_GearXML.iEvolutionID == 0;
		}

		/// <summary>
		/// The gear itself is ready to evolve: full level and full enchant.
		/// </summary>
		public bool isAbleToEvolve()
		{
			return IsMaxLv() && isMaxLimit();
		}

		public bool isEvolutionAble()
		{
			return !isMaxEvolution() && isAbleToEvolve();
		}

		public bool CanEvolution()
		{
			return isEvolutionAble() && GetEvolutionHeroList().Count > 0;
		}

		/// <summary>
		/// Materials: other bagged gears of the same grade at full level and enchant.
		/// </summary>
		public List<GearData> GetEvolutionHeroList()
		{
			List<GearData> list = new List<GearData>();
			foreach (GearData gear in GetInstance().GetGearList())
			{
				if (gear.m_GearXML.GearGrade == m_GearXML.GearGrade && gear.IsMaxLv() && gear.isMaxLimit()
					&& gear.iFloorIndex == BAG && gear.iHandle != iHandle)
					list.Add(gear);
			}
			return list;
		}
	}

	private static GearMng instance;

	private List<GearData> m_GearList = new List<GearData>();
	private Dictionary<int, GearData> m_GearDict = new Dictionary<int, GearData>();

	public static GearMng GetInstance()
	{
		if (instance == null)
			instance = new GearMng();
		return instance;
	}

	/// <summary>
	/// Forgets the gears of an earlier login; the game server sends them all again.
	/// </summary>
	public void Reset()
	{
		m_GearList.Clear();
		m_GearDict.Clear();
	}

	public List<GearData> GetGearList()
	{
		return m_GearList;
	}

	public int GetGearCount()
	{
		return m_GearList.Count;
	}

	public GearData GetGearInfoHandle(int iHandle)
	{
		GearData gear;
		return m_GearDict.TryGetValue(iHandle, out gear) ? gear : null;
	}

	/// <summary>
	/// Adds or replaces the gear with this handle; null when its id is not in the gear table.
	/// </summary>
	public GearData AddGear(int handle, int id, int lv, int enchant, int exp, int floor, long makeTime, float pos, int nextExp)
	{
		GearTable.Gears xml = GearTable.GetInstance().GetGear(id);
		if (xml == null)
		{
			Util.CustomLogError("GearMng.AddGear unknown gear id " + id);
			return null;
		}
		GearData gear = GetGearInfoHandle(handle);
		if (gear == null || gear.iID != id)
		{
			if (gear != null)
				m_GearList.Remove(gear);
			gear = new GearData(xml);
			m_GearDict[handle] = gear;
			m_GearList.Add(gear);
		}
		gear.iHandle = handle;
		gear.iFloorIndex = floor;
		gear.fGearPos = pos;
		gear.lMakeTime = makeTime;
		gear.SetLevel(lv, enchant, exp, nextExp);
		return gear;
	}

	/// <summary>
	/// Adds the GEARINFO entries of a packet.
	/// </summary>
	public void AddGearBag(ArrayList gears)
	{
		if (gears == null)
			return;
		foreach (Hashtable g in gears)
		{
			AddGear(int.Parse(g["GEARHANDLE"].ToString()), int.Parse(g["GEARID"].ToString()), int.Parse(g["GEARLV"].ToString()),
				int.Parse(g["ENCHANT"].ToString()), int.Parse(g["GEAREXP"].ToString()),
				g["FLOOR"] == null ? BAG : int.Parse(g["FLOOR"].ToString()),
				g["MAKETIME"] == null ? 0L : long.Parse(g["MAKETIME"].ToString()),
				g["GEARPOS"] == null ? 0f : float.Parse(g["GEARPOS"].ToString()),
				int.Parse(g["NEXTEXP"].ToString()));
		}
	}

	/// <summary>
	/// New level and enchant; -1 for an exp value keeps it.
	/// </summary>
	public void UpdateGearTable(int iHandle, int lv, int limit, int exp, int nextExp)
	{
		GearData gear = GetGearInfoHandle(iHandle);
		if (gear != null)
			gear.SetLevel(lv, limit, exp, nextExp);
	}

	/// <summary>
	/// Moves the gear in the floor table too: off its old floor, onto the new one unless it goes
	/// to the bag.
	/// </summary>
	public void UpdateGearPosition(int iHandle, int floor, float pos)
	{
		GearData gear = GetGearInfoHandle(iHandle);
		if (gear == null)
			return;
		if (gear.iFloorIndex != BAG)
			FloorMng.SELF.RemoveFloorGear(gear);
		gear.iFloorIndex = floor;
		gear.fGearPos = pos;
		if (floor != BAG)
			FloorMng.SELF.InsertFloorGear(gear);
	}

	public void RemoveGear(int iHandle)
	{
		GearData gear = GetGearInfoHandle(iHandle);
		if (gear == null)
			return;
		if (gear.iFloorIndex != BAG)
			FloorMng.SELF.RemoveFloorGear(gear);
		m_GearDict.Remove(iHandle);
		m_GearList.Remove(gear);
	}

	/// <summary>
	/// A sold gear leaves its floor and the bag; the server's reply sets the gold.
	/// </summary>
	public void SellGear(int iHandle)
	{
		GearData gear = GetGearInfoHandle(iHandle);
		if (gear != null && gear.iFloorIndex != BAG)
		{
			Floor.GetFloorByStair(gear.iFloorIndex).ForceDestroyGear(iHandle);
			PlayerData.CURRENTPLAYER.DeleteGearPower(iHandle);
		}
		RemoveGear(iHandle);
	}

	/// <summary>
	/// Shows the changed gear on its floor and counts its new power.
	/// </summary>
	public void UpdateFloorPower(GearData gear)
	{
		if (gear == null || gear.iFloorIndex == BAG)
			return;
		Floor floor = Floor.GetFloorByStair(gear.iFloorIndex);
		if (floor != null)
		{
			GameObject gearObj = floor.GetGear(gear.iHandle);
			if (gearObj)
				gearObj.GetComponent<IGear>().SetLevel(gear.iLvShow);
			floor.updateGearButtons();
		}
		PlayerData.CURRENTPLAYER.AddGearPower(gear.iHandle);
	}

	/// <summary>
	/// A gear as it would be with these values, for previews.
	/// </summary>
	public GearData GetGuessGear(int id, int lv, int limit)
	{
		GearTable.Gears xml = GearTable.GetInstance().GetGear(id);
		if (xml == null)
		{
			Util.CustomLogError("GearMng.GetGuessGear unknown gear id " + id);
			return null;
		}
		GearData gear = new GearData(xml);
		gear.SetLevel(lv, limit, 0, 0);
		return gear;
	}

	public void RunSort(SORT_UI type, List<GearData> list)
	{
		RunSort(GEAR_SORT.GRADE, list, true);
	}

	/// <summary>
	/// Sorts the list in place, highest first when bDescending; ties go by handle.
	/// </summary>
	public void RunSort(GEAR_SORT type, List<GearData> list, bool bDescending)
	{
		list.Sort(delegate(GearData a, GearData b)
		{
			int c;
			switch (type)
			{
				case GEAR_SORT.TIME: c = a.lMakeTime.CompareTo(b.lMakeTime); break;
				case GEAR_SORT.LEVEL: c = a.LvLogic.CompareTo(b.LvLogic); break;
				case GEAR_SORT.ENCHANT: c = a.LimitLogic.CompareTo(b.LimitLogic); break;
				default:
					c = a.m_GearXML.GearGrade.CompareTo(b.m_GearXML.GearGrade);
					if (c == 0)
						c = a.LvLogic.CompareTo(b.LvLogic);
					break;
			}
			if (bDescending)
				c = -c;
			return c != 0 ? c : a.iHandle.CompareTo(b.iHandle);
		});
	}

	private static string GradeNo(GearTable.GEARGRADE grade)
	{
		return string.Format("{0:D2}", (int)grade + 1);
	}

	public string GetGearCardFrameSpriteName(GearTable.GEARGRADE grade, string side)
	{
		return "gear_frame_" + GradeNo(grade) + "_" + side;
	}

	public string GetGearCardStarBackgroundSpriteName(GearTable.GEARGRADE grade)
	{
		return "gear_star_bg_" + GradeNo(grade);
	}

	public string GetGearGodStarBackgroundSpriteName(GearTable.GEARGRADE grade)
	{
		return "gear_god_star_bg_" + GradeNo(grade);
	}
}
