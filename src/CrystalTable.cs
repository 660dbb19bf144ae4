using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The crystal products and first-purchase rewards the server sends (SC_REQ_CRINFOS).
/// </summary>
public class CrystalTable
{
	private static CrystalTable instance;

	private Dictionary<int, CrystalItem> m_ItemList = new Dictionary<int, CrystalItem>();
	private List<VipMng.EventCristalReward> m_Reward = new List<VipMng.EventCristalReward>();

	public static CrystalTable GetInstance()
	{
		if (instance == null)
			instance = new CrystalTable();
		return instance;
	}

	/// <summary>
	/// Products by their place in CRINFO: PAYMENTID, COUTN (crystals) and COST.
	/// </summary>
	public void SetItemList(ArrayList list)
	{
		m_ItemList.Clear();
		for (int i = 0; i < list.Count; i++)
		{
			Hashtable row = (Hashtable)list[i];
			CrystalItem item = new CrystalItem();
			item.itemID = row["PAYMENTID"].ToString();
			item.Crystalcount = int.Parse(row["COUTN"].ToString());
			item.Money = row["COST"].ToString();
			m_ItemList[i] = item;
		}
	}

	public Dictionary<int, CrystalItem> GetItemList()
	{
		return m_ItemList;
	}

	/// <summary>
	/// First-purchase rewards B1..B4 (item ids) with counts B1C..B4C; a missing pair reads as 0.
	/// </summary>
	public void SetReward(Hashtable packet)
	{
		m_Reward.Clear();
		for (int i = 1; i <= 4; i++)
		{
			VipMng.EventCristalReward reward = new VipMng.EventCristalReward();
			object id = packet["B" + i];
			object count = packet["B" + i + "C"];
			reward.mItemID = id == null ? 0 : int.Parse(id.ToString());
			reward.mItemID_Count = count == null ? 0 : int.Parse(count.ToString());
			m_Reward.Add(reward);
		}
	}

	public List<VipMng.EventCristalReward> GetReward()
	{
		return m_Reward;
	}
}
