using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Achievements. Achievement.xml holds the steps (rows of ID, Type, Group, Priority, Max, Gauge,
/// RewardType, RewardValue and the Name and Desc texts); a group is a chain of steps by Priority.
/// The server tells each group's current step and progress (SC_AR_INFO: AR of G, P, V); the list
/// shows one entry per group, keyed by group.
/// </summary>
public class AchievementMng
{
	/// <summary>
	/// In the order of the category tabs.
	/// </summary>
	public enum AchieveType { GRADE, PVE, PVP, FIGHT, SPECIAL }

	/// <summary>
	/// CURRENT in progress, COMPLETE ready to claim, FINISH every step claimed.
	/// </summary>
	public enum AchieveShowType { NONE, CURRENT, COMPLETE, FINISH }

	public enum AchieveReward { GOLD, FOOD, GOLD_FOOD, CP, BP, ITEM }

	public class AchieveData
	{
		public int m_id;
		public AchieveType m_type;
		public int m_group;
		public int m_priority;
		public AchieveShowType m_ShowType;
		public AchieveReward m_rewardType;
		public int m_rewardValue;
		public int m_curValue;
		public int m_maxValue;
		public bool m_isGauge;
		public string m_strName;
		public string m_strDesc;

		public float GetSliderValue()
		{
			return m_maxValue <= 0 ? 1f : Math.Min(1f, (float)m_curValue / m_maxValue);
		}
	}

	private static AchievementMng instance;

	// Every step by group, then by priority.
	private Dictionary<int, SortedDictionary<int, AchieveData>> m_Steps;
	private Dictionary<int, AchieveData> m_AchieveList = new Dictionary<int, AchieveData>();

	public static AchievementMng GetInstance()
	{
		if (instance == null)
		{
			instance = new AchievementMng();
			instance.LoadXmlData();
		}
		return instance;
	}

	public static void Clear()
	{
		instance = null;
	}

	private void LoadXmlData()
	{
		m_Steps = new Dictionary<int, SortedDictionary<int, AchieveData>>();
		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Achievement, true);
		if (doc == null)
			return;
		string name = StringMng.GetInstance().GetLanguage("Name");
		string desc = StringMng.GetInstance().GetLanguage("Desc");
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement row = node as XmlElement;
			if (row == null)
				continue;
			AchieveData data = new AchieveData();
			data.m_id = int.Parse(row["ID"].InnerText);
			data.m_type = (AchieveType)Enum.Parse(typeof(AchieveType), row["Type"].InnerText);
			data.m_group = int.Parse(row["Group"].InnerText);
			data.m_priority = int.Parse(row["Priority"].InnerText);
			data.m_maxValue = int.Parse(row["Max"].InnerText);
			data.m_isGauge = row["Gauge"] != null && row["Gauge"].InnerText == "1";
			data.m_rewardType = (AchieveReward)Enum.Parse(typeof(AchieveReward), row["RewardType"].InnerText);
			data.m_rewardValue = int.Parse(row["RewardValue"].InnerText);
			data.m_strName = row[name] != null ? row[name].InnerText : string.Empty;
			data.m_strDesc = row[desc] != null ? row[desc].InnerText : string.Empty;
			if (!m_Steps.ContainsKey(data.m_group))
				m_Steps[data.m_group] = new SortedDictionary<int, AchieveData>();
			m_Steps[data.m_group][data.m_priority] = data;
		}
	}

	/// <summary>
	/// Applies the server's AR list: for each group its step P and progress V. A step past the
	/// group's last shows the last step as finished.
	/// </summary>
	public void SetAchieveInfo(ArrayList list)
	{
		foreach (Hashtable ar in list)
			SetGroup(int.Parse(ar["G"].ToString()), int.Parse(ar["P"].ToString()), int.Parse(ar["V"].ToString()));
	}

	private void SetGroup(int group, int priority, int value)
	{
		SortedDictionary<int, AchieveData> steps;
		if (!m_Steps.TryGetValue(group, out steps) || steps.Count == 0)
			return;
		AchieveData data;
		if (steps.TryGetValue(priority, out data))
		{
			data.m_ShowType = value >= data.m_maxValue ? AchieveShowType.COMPLETE : AchieveShowType.CURRENT;
		}
		else
		{
			foreach (AchieveData last in steps.Values)
				data = last;
			data.m_ShowType = AchieveShowType.FINISH;
		}
		data.m_curValue = value;
		m_AchieveList[group] = data;
	}

	/// <summary>
	/// A claimed step moves its group on to the next one, with the progress kept.
	/// </summary>
	public void SetRewarded(int group)
	{
		AchieveData data;
		if (m_AchieveList.TryGetValue(group, out data) && data.m_ShowType == AchieveShowType.COMPLETE)
			SetGroup(group, data.m_priority + 1, data.m_curValue);
	}

	public Dictionary<int, AchieveData> GetAchieveList()
	{
		return m_AchieveList;
	}

	public AchieveData GetAchieveData(int key)
	{
		AchieveData data;
		return m_AchieveList.TryGetValue(key, out data) ? data : null;
	}
}
