/*
 * Loads ConstValue.xml once, on the first GetInstance call, into a map from VALUE_TYPE to int,
 * then serves each value through its own getter. Each row's Type text is parsed as an enum name
 * and its Value as an int. A later row with the same Type overwrites an earlier one. When the
 * document is missing, the map stays empty and every getter returns 0.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Fixed game values from ConstValue.xml: rows of Type (a VALUE_TYPE name) and Value. Mostly the
/// player levels that open each feature. A value the table lacks reads as 0.
/// </summary>
public class ConstValueTable
{
	/// <summary>
	/// The Type column must spell one of these names exactly, with matching case; Enum.Parse throws
	/// on any other text.
	/// </summary>
	public enum VALUE_TYPE
	{
		NOTICE_USER_LV,
		BARRIER_ITEM1,
		BARRIER_ITEM2,
		BARRIER_ITEM3,
		BARRIER_ITEM4,
		VENTURE_LV,
		ENDLESS_LV,
		SUPER_VENTURE_LV,
		INVADE_LV,
		INVADE_PVE_LV,
		DAILY_ACTIVE_LV,
		DAILY_EVENT_LV,
		GEAR_BUY_LV,
		GEAR_LVUP_LV,
		HERO_LVUP_LV,
		HERO_SKILL_OPEN_LV,
		ENCHANT_LV,
		EVOLUTION_LV,
		MAX_ENCHANT,
	}

	private static ConstValueTable instance;

	private Dictionary<VALUE_TYPE, int> m_Values = new Dictionary<VALUE_TYPE, int>();

	public static ConstValueTable GetInstance()
	{
		if (instance == null)
		{
			instance = new ConstValueTable();
			instance.LoadXmlData();
		}
		return instance;
	}

	private void LoadXmlData()
	{
		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.ConstValue, true);
		if (doc == null)
			return;
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			// Comments and whitespace nodes are skipped; only element rows carry a Type and a
			// Value.
			XmlElement row = node as XmlElement;
			if (row == null)
				continue;
			VALUE_TYPE type = (VALUE_TYPE)Enum.Parse(typeof(VALUE_TYPE), row["Type"].InnerText);
			m_Values[type] = int.Parse(row["Value"].InnerText);
		}
	}

	private int Get(VALUE_TYPE type)
	{
		int value;
		// A type with no row, such as MAX_ENCHANT when the table omits it, reads as 0 rather than
		// throwing.
		return m_Values.TryGetValue(type, out value) ? value : 0;
	}

	/// <summary>
	/// Each getter is one Get lookup, so none throws on a missing row.
	/// </summary>
	public int GetNoticeLevel() { return Get(VALUE_TYPE.NOTICE_USER_LV); }
	public int GetVentureLevel() { return Get(VALUE_TYPE.VENTURE_LV); }
	public int GetEndlessLevel() { return Get(VALUE_TYPE.ENDLESS_LV); }
	public int GetSuperVentureLV() { return Get(VALUE_TYPE.SUPER_VENTURE_LV); }
	public int GetInvadeLevel() { return Get(VALUE_TYPE.INVADE_LV); }
	public int GetInvadePveLV() { return Get(VALUE_TYPE.INVADE_PVE_LV); }
	public int GetDailyActiveLV() { return Get(VALUE_TYPE.DAILY_ACTIVE_LV); }
	public int GetDailyEventLevel() { return Get(VALUE_TYPE.DAILY_EVENT_LV); }
	public int GetGearBuyLevel() { return Get(VALUE_TYPE.GEAR_BUY_LV); }
	public int GetGearLvUpLevel() { return Get(VALUE_TYPE.GEAR_LVUP_LV); }
	public int GetHeroLvUpLevel() { return Get(VALUE_TYPE.HERO_LVUP_LV); }
	public int GetHeroSkillOpenLevel() { return Get(VALUE_TYPE.HERO_SKILL_OPEN_LV); }
	public int GetEnchantLevel() { return Get(VALUE_TYPE.ENCHANT_LV); }
	public int GetEvolutionLevel() { return Get(VALUE_TYPE.EVOLUTION_LV); }
	public int GetMaxEnchant() { return Get(VALUE_TYPE.MAX_ENCHANT); }
}
