/*
 * Holds the player's heroes and the hero tables. Owned heroes live in m_HeroList, which callers
 * get back and sort in place, and in m_HeroDict, keyed by handle; AddHero keeps the two in step,
 * and RemoveHero and Reset clear both along with m_NewHeroList. Server packets come as an
 * ArrayList of Hashtables, which AddHero(ArrayList, bool) turns into calls to the per-field
 * AddHero. Tables load on first use: GetHeroXML loads Hero.xml, and the first call to any cost
 * getter fills all four cost dictionaries. That same load also writes the static m_Lv2Exp arrays
 * here and in GearMng, so those arrays hold zeros until some cost getter has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's heroes (by handle, in one list the screens sort), the hero table (Hero.xml) and
/// the hero cost tables (Evolutioncost, Enchantcost, Skillcost, Evolutionitemcost). Tables load on
/// first use.
/// </summary>
public class HeroMng
{
	/// <summary>
	/// Declaration order matters: CompareGrade ranks by the enum value, so HUR sorts highest, and
	/// GradeNo numbers the sprites from it.
	/// </summary>
	public enum HERO_GRADE { N, R, SR, HSR, UR, HUR }
	public enum HERO_TYPE { Normal, Boss, Human, Fairy, Golem, Dragon, Demigod, All }
	public enum HERO_ROLE { Defender, Fighter, Hunter, Ranger, Rogue }
	public enum HERO_ATK_TYPE { MELEE, RANGE }
	public enum HERO_DMG_TYPE { None, Physical }
	/// <summary>
	/// RunSort has a case for each of these except GRADE, which takes its default branch,
	/// CompareGrade.
	/// </summary>
	public enum HERO_SORT { GRADE, TIME, LEVEL_D, ENCHANT_D, EVOL_TURO }
	public enum SORT_UI { MANAGE }
	public enum CombineType { LEVEL, ENCHANT, SKILL, EVOLUTION, GROW }

	/// <summary>
	/// Exp from level 1 to 2 by grade (column HeroLv2Exp of Evolutioncost).
	/// </summary>
	public static int[] m_Lv2Exp = new int[6];
	public static string m_MainHeroType = "AUTO";
	public static float HP_CORRECTION = 1.0f;
	public static float ATK_CORRECTION = 1.0f;
	public static float DEF_CORRECTION = 1.5f;
	public static float CRI_CORRECTION = 10.0f;

	/// <summary>
	/// Created by the first GetInstance; every caller after that shares the same instance.
	/// </summary>
	private static HeroMng instance;

	/// <summary>
	/// m_HeroList and m_HeroDict hold the same HeroData objects, and m_NewHeroList holds a subset
	/// of them.
	/// </summary>
	private List<HeroData> m_HeroList = new List<HeroData>();
	private Dictionary<int, HeroData> m_HeroDict = new Dictionary<int, HeroData>();
	private List<HeroData> m_NewHeroList = new List<HeroData>();

	/// <summary>
	/// Stays null until the first GetHeroXML; the lazy load tests for null, not for an empty table.
	/// </summary>
	private Dictionary<int, HeroXML> m_HeroXML;
	/// <summary>
	/// All four cost dictionaries are created together in LoadCostTables, so a getter's null check
	/// on its own dictionary works for every one of them.
	/// </summary>
	private Dictionary<string, EvolutionCost> m_EvolutionCost;
	private Dictionary<string, EnchantCost> m_EnchantCost;
	private Dictionary<int, SkillEvolutionCost> m_SkillCost;
	private Dictionary<int, EvolutionItemCost> m_EvolItemCost;

	public static HeroMng GetInstance()
	{
		if (instance == null)
			instance = new HeroMng();
		return instance;
	}

	// ---------------------------------------------------------------- tables

	private static XmlNodeList Rows(XML_TABLE table)
	{
		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(table, true);
		// A missing document gives null, and the loaders then leave their dictionaries empty.
		return doc == null ? null : doc.DocumentElement.ChildNodes;
	}

	private static int Int(XmlElement row, string col)
	{
		// A missing column reads as 0. A column that is present but not numeric makes int.Parse
		// throw.
		return row[col] == null ? 0 : int.Parse(row[col].InnerText);
	}

	private static float Float(XmlElement row, string col)
	{
		// InvariantCulture makes "1.5" parse the same on devices whose locale writes decimals with
		// a comma.
		return row[col] == null ? 0f : float.Parse(row[col].InnerText, CultureInfo.InvariantCulture);
	}

	private static string Text(XmlElement row, string col)
	{
		return row[col] == null ? string.Empty : row[col].InnerText;
	}

	private void LoadHeroTable()
	{
		// The dictionary is created before the rows are checked, so a missing table is not
		// reloaded later; every lookup then logs and returns null.
		m_HeroXML = new Dictionary<int, HeroXML>();
		XmlNodeList rows = Rows(XML_TABLE.Hero);
		if (rows == null)
			return;
		// StringMng supplies the name of the column the hero name is read from.
		string name = StringMng.GetInstance().GetLanguage("Name");
		foreach (XmlNode node in rows)
		{
			XmlElement row = node as XmlElement;
			// Nodes that are not elements, such as XML comments, are skipped.
			if (row == null)
				continue;
			HeroXML x = new HeroXML();
			// ID, Grade, Type, Role and AtkType are read without the helpers, so a row without one
			// of them throws. Enum.Parse is case-sensitive and throws on a name the enum does not
			// have.
			x.moverID = int.Parse(row["ID"].InnerText);
			x.strHeroName = Text(row, name);
			x.strAtlas = Text(row, "Atlas");
			x.strImageName = Text(row, "Image");
			x.strFloorName = Text(row, "FloorName");
			x.strFloorHeroBackground = Text(row, "FloorBackground");
			x.Hero_Grade = (HERO_GRADE)Enum.Parse(typeof(HERO_GRADE), row["Grade"].InnerText);
			x.Hero_Type = (HERO_TYPE)Enum.Parse(typeof(HERO_TYPE), row["Type"].InnerText);
			x.Hero_Role = (HERO_ROLE)Enum.Parse(typeof(HERO_ROLE), row["Role"].InnerText);
			x.AtkType = (HERO_ATK_TYPE)Enum.Parse(typeof(HERO_ATK_TYPE), row["AtkType"].InnerText);
			// The damage type does not come from the table; every hero is Physical.
			x.Hero_DmgType = HERO_DMG_TYPE.Physical;
			x.iEvolutionID = Int(row, "EvolutionID");
			x.iCost = Int(row, "Cost");
			x.iSellPrice = Int(row, "SellPrice");
			x.iMaxLv = Int(row, "MaxLv");
			x.iSkillMaxLv = Int(row, "SkillMaxLv");
			x.fMAXHP = Float(row, "HP");
			x.fAP = Float(row, "Attackpower");
			x.fDF = Float(row, "Defensepower");
			x.fSpeed = Float(row, "Speed");
			x.fAtSpeed = Float(row, "AttackSpeed");
			x.fCriticalrating = Float(row, "Criticalrating");
			x.quality = Int(row, "Quality");
			x.voice_pick = Text(row, "Voice_Pick");
			// A repeated ID replaces the earlier row.
			m_HeroXML[x.moverID] = x;
		}
	}

	private void LoadCostTables()
	{
		m_EvolutionCost = new Dictionary<string, EvolutionCost>();
		m_EnchantCost = new Dictionary<string, EnchantCost>();
		m_SkillCost = new Dictionary<int, SkillEvolutionCost>();
		m_EvolItemCost = new Dictionary<int, EvolutionItemCost>();

		XmlNodeList rows = Rows(XML_TABLE.Evolutioncost);
		if (rows != null)
		{
			foreach (XmlElement row in rows)
			{
				string grade = row["Grade"].InnerText;
				EvolutionCost cost = new EvolutionCost();
				cost.Gold = Int(row, "Gold");
				cost.Food = Int(row, "Food");
				m_EvolutionCost[grade] = cost;
				// The grade text is parsed as a gear grade, and its value indexes both Lv2Exp
				// arrays. The bounds checks skip any grade past an array's length, which is 6 for
				// m_Lv2Exp.
				int g = (int)(GearTable.GEARGRADE)Enum.Parse(typeof(GearTable.GEARGRADE), grade);
				if (g < m_Lv2Exp.Length)
					m_Lv2Exp[g] = Int(row, "HeroLv2Exp");
				if (g < GearMng.m_Lv2Exp.Length)
					GearMng.m_Lv2Exp[g] = Int(row, "GearLv2Exp");
			}
		}
		rows = Rows(XML_TABLE.Enchantcost);
		if (rows != null)
		{
			// Keyed by grade and target limit, e.g. "SR3".
			foreach (XmlElement row in rows)
			{
				EnchantCost cost = new EnchantCost();
				cost.gold = Int(row, "Gold");
				cost.food = Int(row, "Food");
				cost.itemCount = Int(row, "ItemCount");
				cost.materialCount = Int(row, "MaterialCount");
				cost.gradeDemand = Int(row, "GradeDemand");
				cost.enchantRate = Int(row, "EnchantRate");
				cost.enchantRate2 = Int(row, "EnchantRate2");
				cost.enchantRate3 = Int(row, "EnchantRate3");
				cost.enchantRate4 = Int(row, "EnchantRate4");
				// GetHeroEnchantCost has to be given this same concatenation of grade and limit.
				m_EnchantCost[row["Grade"].InnerText + row["Limit"].InnerText] = cost;
			}
		}
		rows = Rows(XML_TABLE.Skillcost);
		if (rows != null)
		{
			foreach (XmlElement row in rows)
			{
				SkillEvolutionCost cost = new SkillEvolutionCost();
				cost.goldCost = Int(row, "Gold");
				cost.foodCost = Int(row, "Food");
				cost.itemCost = Int(row, "Item");
				cost.materialCount = Int(row, "MaterialCount");
				cost.succRate = Int(row, "SuccRate");
				// Keyed by skill level; a row without Level lands under key 0.
				m_SkillCost[Int(row, "Level")] = cost;
			}
		}
		rows = Rows(XML_TABLE.Evolutionitemcost);
		if (rows != null)
		{
			foreach (XmlElement row in rows)
			{
				EvolutionItemCost cost = new EvolutionItemCost();
				cost.HeroSkillCost = Int(row, "HeroSkillCost");
				cost.UserSkillCost = Int(row, "UserSkillCost");
				m_EvolItemCost[Int(row, "Level")] = cost;
			}
		}
	}

	public HeroXML GetHeroXML(int id)
	{
		if (m_HeroXML == null)
			LoadHeroTable();
		HeroXML x;
		if (m_HeroXML.TryGetValue(id, out x))
			return x;
		// AddHero returns null on this null, so a packet entry with an unknown id adds no hero.
		Util.CustomLogError("HeroMng.GetHeroXML unknown hero id " + id);
		return null;
	}

	public EvolutionCost GetEvolutionCost(string grade)
	{
		if (m_EvolutionCost == null)
			LoadCostTables();
		EvolutionCost cost;
		// A grade that is not in the table gives a new EvolutionCost, never null.
		return m_EvolutionCost.TryGetValue(grade, out cost) ? cost : new EvolutionCost();
	}

	public EnchantCost GetHeroEnchantCost(string gradeAndLimit)
	{
		if (m_EnchantCost == null)
			LoadCostTables();
		EnchantCost cost;
		return m_EnchantCost.TryGetValue(gradeAndLimit, out cost) ? cost : new EnchantCost();
	}

	public SkillEvolutionCost GetSkillUpCost(int iSkillLv)
	{
		if (m_SkillCost == null)
			LoadCostTables();
		SkillEvolutionCost cost;
		return m_SkillCost.TryGetValue(iSkillLv, out cost) ? cost : new SkillEvolutionCost();
	}

	/// <summary>
	/// Evolution items needed for a skill at this level; bUserSkill picks the user-skill column.
	/// </summary>
	public int GetEvolItemCost(int iSkillLv, bool bUserSkill)
	{
		if (m_EvolItemCost == null)
			LoadCostTables();
		EvolutionItemCost cost;
		if (!m_EvolItemCost.TryGetValue(iSkillLv, out cost))
			return 0;
		return bUserSkill ? cost.UserSkillCost : cost.HeroSkillCost;
	}

	// ---------------------------------------------------------------- owned heroes

	public List<HeroData> GetHeroList()
	{
		// This is the live list, not a copy: sorting it or editing it changes the manager's own
		// order.
		return m_HeroList;
	}

	public int GetHeroCount()
	{
		return m_HeroList.Count;
	}

	public HeroData GetHeroInfoHandle(int nHeroHandle)
	{
		HeroData hero;
		return m_HeroDict.TryGetValue(nHeroHandle, out hero) ? hero : null;
	}

	/// <summary>
	/// Heroes the last gacha or reward brought (AddHero with bNew).
	/// </summary>
	public List<HeroData> GetNewHeroList()
	{
		return m_NewHeroList;
	}

	/// <summary>
	/// Adds or replaces the hero with this handle. Returns null when its id is not in the table.
	/// </summary>
	public HeroData AddHero(int handle, int id, int skill, int skillLv, int userSkill, int userSkillLv, int floor, int atkSlot,
		int lv, int exp, int expNext, int limit, long makeTime, bool bMain, bool bRent, int leftSec, long time)
	{
		HeroXML xml = GetHeroXML(id);
		if (xml == null)
			return null;
		// An existing hero is updated in place, so references held elsewhere, such as the sell
		// list or a floor, keep pointing at the current data.
		HeroData hero = GetHeroInfoHandle(handle);
		if (hero == null)
		{
			hero = new HeroData(xml);
			m_HeroDict[handle] = hero;
			m_HeroList.Add(hero);
		}
		// Set again because the id, and with it the table row, may have changed, as after an
		// evolution.
		hero.m_HeroXML = xml;
		hero.Set(handle, skill, skillLv, userSkill, userSkillLv, floor, atkSlot, lv, exp, expNext, limit, makeTime, bMain, bRent, leftSec, time);
		return hero;
	}

	/// <summary>
	/// Adds the HEROINFO entries of a packet; bNew marks them as the latest arrivals for the gacha
	/// screen. Returns the last hero added.
	/// </summary>
	public HeroData AddHero(ArrayList heroes, bool bNew)
	{
		// Cleared before the null check, so bNew with a null packet still empties the new-hero
		// list.
		if (bNew)
			m_NewHeroList.Clear();
		HeroData last = null;
		if (heroes == null)
			return null;
		foreach (Hashtable h in heroes)
		{
			// Defaults for missing keys: FLOOR and ASLOT become -1 (not placed), LV becomes 1, and
			// the others become 0. MAIN and RENT count as true when their text contains "True", as
			// bool.ToString gives.
			HeroData hero = AddHero(PInt(h, "HANDLE"), PInt(h, "ID"), PInt(h, "SKILL"), PInt(h, "SKLV"), PInt(h, "USKILL"), PInt(h, "USKLV"),
				h["FLOOR"] == null ? -1 : PInt(h, "FLOOR"), h["ASLOT"] == null ? -1 : PInt(h, "ASLOT"),
				h["LV"] == null ? 1 : PInt(h, "LV"), PInt(h, "Exp"), PInt(h, "NExp"), PInt(h, "Limit"), PLong(h, "TIME"),
				h["MAIN"] != null && h["MAIN"].ToString().Contains("True"),
				h["RENT"] != null && h["RENT"].ToString().Contains("True"), PInt(h, "LEFT"), PLong(h, "FTIME"));
			// An entry with an unknown id is skipped and never becomes the returned last hero.
			if (hero == null)
				continue;
			if (bNew)
				m_NewHeroList.Add(hero);
			last = hero;
		}
		return last;
	}

	private static int PInt(Hashtable h, string key)
	{
		// Reads through ToString, so boxed numbers and numeric strings both parse.
		return h[key] == null ? 0 : int.Parse(h[key].ToString());
	}

	private static long PLong(Hashtable h, string key)
	{
		return h[key] == null ? 0L : long.Parse(h[key].ToString());
	}

	/// <summary>
	/// Replaces an owned hero's values; the id may change, as after an evolution.
	/// </summary>
	public void UpdateHeroData(int iHandle, int id, int iSkillID, int iSkillLv, int userSkill, int userSkillLv, int iFloorNum, int iAtkslot,
		int iLV, int iExp, int iExpNext, int iLimit, long lMakeTime, bool bRent, int iLeftSec, long lTime)
	{
		HeroData hero = GetHeroInfoHandle(iHandle);
		// The packet carries no main flag, so an existing hero keeps its own; a hero not owned yet
		// gets false.
		bool bMain = hero != null && hero.bMainHero;
		AddHero(iHandle, id, iSkillID, iSkillLv, userSkill, userSkillLv, iFloorNum, iAtkslot, iLV, iExp, iExpNext, iLimit, lMakeTime, bMain, bRent, iLeftSec, lTime);
	}

	/// <summary>
	/// Applies HEROINFO entries to the heroes they name, adding the ones not owned yet.
	/// </summary>
	public void UpdateHero(ArrayList heroes)
	{
		AddHero(heroes, false);
	}

	public void RemoveHero(int handle)
	{
		HeroData hero = GetHeroInfoHandle(handle);
		if (hero == null)
			return;
		// A placed hero is first taken out of FloorMng and out of its floor's summon slot, so the
		// floors do not keep a hero the manager has dropped.
		if (hero.iFloorNum != -1)
		{
			FloorMng.SELF.RemoveFloorHero(hero);
			Floor.GetFloorByStair(hero.iFloorNum).ClearSummonHero(handle);
		}
		m_HeroDict.Remove(handle);
		m_HeroList.Remove(hero);
		m_NewHeroList.Remove(hero);
		PlayerData.CURRENTPLAYER.AddHeroPower(handle, true);
	}

	/// <summary>
	/// Drops rented heroes whose rent has run out; called when a battle is over.
	/// </summary>
	public void RunRemoveList()
	{
		// The matches are collected first because RemoveHero edits m_HeroList; removing inside a
		// foreach over that list would throw InvalidOperationException.
		List<HeroData> over = m_HeroList.FindAll(delegate(HeroData h) { return h.IsRentOver(); });
		foreach (HeroData hero in over)
			RemoveHero(hero.iHandle);
	}

	public void Reset()
	{
		// Only owned heroes are cleared; the loaded tables stay.
		m_HeroList.Clear();
		m_HeroDict.Clear();
		m_NewHeroList.Clear();
	}

	public void FloorInsert(int key, int floor)
	{
		HeroData hero = GetHeroInfoHandle(key);
		if (hero == null)
			return;
		// Removed from FloorMng while iFloorNum still names the old floor, then inserted under the
		// new one.
		if (hero.iFloorNum != -1)
			FloorMng.SELF.RemoveFloorHero(hero);
		hero.iFloorNum = floor;
		FloorMng.SELF.InsertFloorHero(hero);
	}

	public void FloorPop(int key)
	{
		HeroData hero = GetHeroInfoHandle(key);
		if (hero == null)
			return;
		FloorMng.SELF.RemoveFloorHero(hero);
		hero.iFloorNum = -1;
		PlayerData.CURRENTPLAYER.AddHeroPower(key, true);
	}

	/// <summary>
	/// A successful enchant raises the target's limit by one.
	/// </summary>
	public bool SetEnchant(int targetHandle)
	{
		HeroData hero = GetHeroInfoHandle(targetHandle);
		if (hero == null)
			return false;
		// Only the local copy changes; UpdateStatus recomputes the stats from the new limit. An
		// unknown handle returns false and changes nothing.
		hero.iLimit++;
		hero.UpdateStatus();
		return true;
	}

	public bool SetHeroExp(int iTargetHandle, int exp, int expNext, int lv)
	{
		HeroData hero = GetHeroInfoHandle(iTargetHandle);
		if (hero == null)
			return false;
		hero.iExp = exp;
		hero.iExpNext = expNext;
		hero.iLV = lv;
		hero.UpdateStatus();
		return true;
	}

	/// <summary>
	/// Shows the changed hero on its floor.
	/// </summary>
	public void UpdateFloorPower(HeroData hero)
	{
		if (hero == null || hero.iFloorNum == -1)
			return;
		Floor floor = Floor.GetFloorByStair(hero.iFloorNum);
		if (floor == null)
			return;
		floor.SummonHeroDataChange(hero);
		floor.updateHeroButtons();
	}

	/// <summary>
	/// Stamina an attack costs: the cost of every hero in an attack slot.
	/// </summary>
	public int GetAttackStamia()
	{
		int stamina = 0;
		foreach (HeroData hero in m_HeroList)
		{
			// -1 means not in an attack slot. Example: two slotted heroes that cost 3 and 5 give
			// 8.
			if (hero.iAtkslot != -1)
				stamina += hero.m_HeroXML.iCost;
		}
		return stamina;
	}

	/// <summary>
	/// Free heroes that carry a user skill, which only the base floor takes.
	/// </summary>
	public List<HeroData> GetIdleUserSkillHeroList()
	{
		// A user-skill id of 0 means the hero has none.
		return m_HeroList.FindAll(delegate(HeroData h) { return h.iUserSkillID != 0 && h.iFloorNum == -1; });
	}

	/// <summary>
	/// A hero as it would be with these values, for previews ("after" columns, friends, ranks).
	/// </summary>
	public HeroData GetGuessHero(int id, int lv, int limit)
	{
		return GetGuessHero(id, lv, limit, 0, 0, 0, 0);
	}

	public HeroData GetGuessHero(int id, int lv, int limit, int heroSkill, int heroSkillLv)
	{
		return GetGuessHero(id, lv, limit, heroSkill, heroSkillLv, 0, 0);
	}

	public HeroData GetGuessHero(int id, int lv, int limit, int iSkillID, int skillLv, int iUserSkillID, int userSkillLv)
	{
		HeroXML xml = GetHeroXML(id);
		// An unknown id gives a placeholder HeroData. Handle 0 and floor and slot -1 make the
		// preview count as not in use.
		HeroData hero = xml == null ? new HeroData(true) : new HeroData(xml);
		hero.Set(0, iSkillID, skillLv, iUserSkillID, userSkillLv, -1, -1, lv, 0, 0, limit, 0L, false, false, 0, 0L);
		return hero;
	}

	// ---------------------------------------------------------------- sorting

	public void RunSort(SORT_UI type, List<HeroData> list)
	{
		// type is ignored: every call sorts by grade.
		list.Sort(CompareGrade);
	}

	/// <summary>
	/// Sorts the list in place. With bUseList heroes in use (floor or attack slot) come first,
	/// without it last, as the sell list wants.
	/// </summary>
	public void RunSort(HERO_SORT type, List<HeroData> list, bool bUseList)
	{
		Comparison<HeroData> order;
		switch (type)
		{
			case HERO_SORT.TIME: order = delegate(HeroData a, HeroData b) { return b.lMakeTime.CompareTo(a.lMakeTime); }; break;
			case HERO_SORT.LEVEL_D: order = delegate(HeroData a, HeroData b) { return b.iLV.CompareTo(a.iLV); }; break;
			case HERO_SORT.ENCHANT_D: order = delegate(HeroData a, HeroData b) { return b.iLimit.CompareTo(a.iLimit); }; break;
			// Descending on the bool, so heroes able to evolve come first.
			case HERO_SORT.EVOL_TURO: order = delegate(HeroData a, HeroData b) { return b.IsAbleToEvolve().CompareTo(a.IsAbleToEvolve()); }; break;
			default: order = CompareGrade; break;
		}
		list.Sort(delegate(HeroData a, HeroData b)
		{
			// Example: a is on a floor and b is free. IsInUse(b).CompareTo(IsInUse(a)) is
			// false.CompareTo(true), which is -1, so a comes first; with bUseList off the sign
			// flips and a goes last.
			int used = IsInUse(b).CompareTo(IsInUse(a));
			if (used != 0)
				return bUseList ? used : -used;
			int c = order(a, b);
			// Equal keys fall back to ascending handle. List.Sort is not stable, so this keeps the
			// order the same from one sort to the next.
			return c != 0 ? c : a.iHandle.CompareTo(b.iHandle);
		});
	}

	private static bool IsInUse(HeroData hero)
	{
		return hero.iFloorNum != -1 || hero.iAtkslot != -1;
	}

	// Higher grade first, then higher level, then older handle.
	private static int CompareGrade(HeroData a, HeroData b)
	{
		// Compared b to a, so the higher grade comes first.
		int c = b.m_HeroXML.Hero_Grade.CompareTo(a.m_HeroXML.Hero_Grade);
		if (c == 0)
			c = b.iLV.CompareTo(a.iLV);
		return c != 0 ? c : a.iHandle.CompareTo(b.iHandle);
	}

	// ---------------------------------------------------------------- display helpers

	public void SetHeroSlot(Transform slot, HeroData hero)
	{
		slot.GetComponent<HeroCard>().SetCardData(hero, CARD_TYPE.NORMAL);
	}

	public void SetHeroSlot(Transform slot, SocialMng.FriendHeroInfo friend)
	{
		slot.GetComponent<HeroCard>().SetCardData(friend.hTable != null ? friend.hTable : new HeroData(true), CARD_TYPE.FRIEND);
	}

	public string GetHeroTypeName(HERO_TYPE type)
	{
		return type.ToString();
	}

	public string GetGradeColor(HERO_GRADE grade)
	{
		// The clamp keeps an out-of-range grade inside the tag list instead of throwing.
		return HeroData.Grade_ColorTag[Mathf.Clamp((int)grade, 0, HeroData.Grade_ColorTag.Count - 1)];
	}

	/// <summary>
	/// Label outline by grade; 5 is also the boss colour.
	/// </summary>
	public Color GetOutLineColor(int grade)
	{
		// A throwaway HeroData with the grade clamped to 0..5 reuses HeroData's own grade
		// colouring.
		HeroData sample = new HeroData(true);
		sample.m_HeroXML.Hero_Grade = (HERO_GRADE)Mathf.Clamp(grade, 0, 5);
		return sample.GetHeroGradeColor();
	}

	private static string GradeNo(HERO_GRADE grade)
	{
		// One-based and two digits: N gives "01" and HUR gives "06". Example:
		// GetHeroCardFrameSpriteName(SR, "L") gives "hero_frame_03_L".
		return string.Format("{0:D2}", (int)grade + 1);
	}

	public string GetHeroCardFrameSpriteName(HERO_GRADE grade, string side)
	{
		return "hero_frame_" + GradeNo(grade) + "_" + side;
	}

	public string GetHeroCardSkillBackgroundSpriteName(HERO_GRADE grade)
	{
		return "hero_skill_bg_" + GradeNo(grade);
	}

	public string GetHeroCardRaceBackgroundSpriteName(HERO_GRADE grade)
	{
		return "hero_race_bg_" + GradeNo(grade);
	}

	public string GetHeroCardStarBackgroundSpriteName(HERO_GRADE grade)
	{
		return "hero_star_bg_" + GradeNo(grade);
	}

	public string GetHeroGodStarBackgroundSpriteName(HERO_GRADE grade)
	{
		return "hero_god_star_bg_" + GradeNo(grade);
	}

	public string GetRoleSpriteName(HERO_ROLE role)
	{
		// The role name is lowercased, so Ranger gives "hero_role_ranger".
		return "hero_role_" + role.ToString().ToLower();
	}
}
