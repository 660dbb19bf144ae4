using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Daily activity: the day's tasks and their progress, the activity points earned and the reward
/// chests those points open. Task targets come from DailyActive.xml (ID, Count, CR: crystals to
/// finish it at once, Name: what it asks), chests from DailyActiveReward.xml (ID 22001.., Active,
/// Gold, Food, Crystal, Item1/Item1Count...). Progress comes from the server's daily activity replies.
/// </summary>
public class DailyActiveMng
{
	public class ActiveData
	{
		public float Count;
		public int CR;
		public string Name;
	}

	public class DailyTask
	{
		/// <summary>
		/// Doing until the target is met; Reward once its points are granted; Finished when done
		/// for the day.
		/// </summary>
		public enum STATE_TYPE { Doing, Reward, Finished }

		public int ID;
		public int Count;
		public STATE_TYPE State;
	}

	public class DailyTaskReward
	{
		/// <summary>
		/// Finished: the points are reached and the chest can be opened; Reward: already opened.
		/// </summary>
		public enum STATE_TYPE { None, Finished, Reward }

		public int ID;
		public STATE_TYPE State;
	}

	public class RewardXML
	{
		public int Active;
		public int Gold;
		public int Food;
		public int Crystal;
		private List<KeyValuePair<int, int>> m_Items = new List<KeyValuePair<int, int>>();

		public void AddItem(int id, int count)
		{
			m_Items.Add(new KeyValuePair<int, int>(id, count));
		}

		public List<KeyValuePair<int, int>> GetItems()
		{
			return m_Items;
		}
	}

	private static DailyActiveMng instance;

	public Dictionary<int, DailyTask> m_MyActives = new Dictionary<int, DailyTask>();
	public ArrayList m_MyRewards = new ArrayList();
	public Dictionary<int, RewardXML> m_RewardXMLDict = new Dictionary<int, RewardXML>();
	public float ActiveValue;
	public int MaxActiveValue;

	private Dictionary<int, ActiveData> m_ActiveXML = new Dictionary<int, ActiveData>();

	public static DailyActiveMng GetInstance()
	{
		if (instance == null)
		{
			instance = new DailyActiveMng();
			instance.LoadXmlData();
		}
		return instance;
	}

	public static void Clear()
	{
		instance = null;
	}

	private static int Int(XmlElement row, string col)
	{
		return row[col] == null ? 0 : int.Parse(row[col].InnerText);
	}

	private void LoadXmlData()
	{
		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.DailyActive, true);
		if (doc != null)
		{
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement row = node as XmlElement;
				if (row == null)
					continue;
				ActiveData data = new ActiveData();
				data.Count = Int(row, "Count");
				data.CR = Int(row, "CR");
				XmlElement name = row[StringMng.GetInstance().GetLanguage("Name")];
				data.Name = name == null ? string.Empty : name.InnerText;
				m_ActiveXML[Int(row, "ID")] = data;
			}
		}
		doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.DailyActiveReward, true);
		if (doc != null)
		{
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement row = node as XmlElement;
				if (row == null)
					continue;
				RewardXML reward = new RewardXML();
				reward.Active = Int(row, "Active");
				reward.Gold = Int(row, "Gold");
				reward.Food = Int(row, "Food");
				reward.Crystal = Int(row, "Crystal");
				for (int i = 1; row["Item" + i] != null; i++)
					reward.AddItem(Int(row, "Item" + i), Int(row, "Item" + i + "Count"));
				m_RewardXMLDict[Int(row, "ID")] = reward;
				if (reward.Active > MaxActiveValue)
					MaxActiveValue = reward.Active;
			}
		}
	}

	/// <summary>
	/// A task's target; an unknown task has a target of 1.
	/// </summary>
	public ActiveData GetAcitiveData(int id)
	{
		ActiveData data;
		if (m_ActiveXML.TryGetValue(id, out data))
			return data;
		data = new ActiveData();
		data.Count = 1;
		return data;
	}

	/// <summary>
	/// Crystals to finish every task still in progress.
	/// </summary>
	public int GetAllTaskWithCR()
	{
		int cr = 0;
		foreach (DailyTask task in m_MyActives.Values)
		{
			if (task.State == DailyTask.STATE_TYPE.Doing)
				cr += GetAcitiveData(task.ID).CR;
		}
		return cr;
	}

	/// <summary>
	/// POINT is the activity earned, REWARDS the chests (ID, POINT needed), TAKEN the chests opened
	/// and TASKS, when sent, the tasks (ID, COUNT, STATE).
	/// </summary>
	public void SetActiveInfo(Hashtable packet)
	{
		ActiveValue = float.Parse(packet["POINT"].ToString());
		m_MyActives.Clear();
		if (packet["TASKS"] != null)
		{
			foreach (Hashtable t in (ArrayList)packet["TASKS"])
			{
				DailyTask task = new DailyTask();
				task.ID = int.Parse(t["ID"].ToString());
				task.Count = int.Parse(t["COUNT"].ToString());
				task.State = (DailyTask.STATE_TYPE)int.Parse(t["STATE"].ToString());
				m_MyActives[task.ID] = task;
			}
		}
		List<int> taken = new List<int>();
		if (packet["TAKEN"] != null)
		{
			foreach (object id in (ArrayList)packet["TAKEN"])
				taken.Add(int.Parse(id.ToString()));
		}
		m_MyRewards.Clear();
		foreach (Hashtable r in (ArrayList)packet["REWARDS"])
		{
			DailyTaskReward reward = new DailyTaskReward();
			reward.ID = int.Parse(r["ID"].ToString());
			int need = int.Parse(r["POINT"].ToString());
			if (taken.Contains(reward.ID))
				reward.State = DailyTaskReward.STATE_TYPE.Reward;
			else if (ActiveValue >= need)
				reward.State = DailyTaskReward.STATE_TYPE.Finished;
			else
				reward.State = DailyTaskReward.STATE_TYPE.None;
			if (need > MaxActiveValue)
				MaxActiveValue = need;
			m_MyRewards.Add(reward);
		}
	}
}
