using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mastery (talent) screen: three trees (hero, gear, utility) of MasteryMng.MAX_MASTERY entries.
/// Points are put into entries locally and sent with Save (CS_MASTERY_INFOS); Reset gives all
/// points back for crystals (CS_RESET_MASTERY). The screen asks for the current state on open
/// (CS_REQ_MASTERY) and redraws from MasteryMng when a reply arrives.
/// </summary>
public class MasteryUI : GeneralBehaviour
{
	private static readonly MasteryMng.MASTERY_TYPE[] TREES =
	{
		MasteryMng.MASTERY_TYPE.Hero,
		MasteryMng.MASTERY_TYPE.Gear,
		MasteryMng.MASTERY_TYPE.Utillity,
	};

	// Points put in on this screen and not saved yet, by mastery id.
	private Dictionary<int, int> m_AddList = new Dictionary<int, int>();

	void Awake()
	{
		AddProtocolListener("SC_REQ_MASTERY", OnReqMastery);
		AddProtocolListener("SC_MASTERY_INFOS", OnMasteryInfos);
		AddProtocolListener("SC_RESET_MASTERY", OnResetMastery);
	}

	public void InitControl()
	{
		m_AddList.Clear();

		for (int t = 0; t < TREES.Length; t++)
		{
			Transform tree = transform.FindChild(TREES[t].ToString());
			for (int unit = 0; unit < MasteryMng.MAX_MASTERY; unit++)
			{
				// Entries are named by unit under a child named by tree type; OnAdd reads both back.
				Transform button = tree.FindChild(unit.ToString()).FindChild("Button_Add");
				button.GetComponent<UIButtonMessage>().target = gameObject;
				button.GetComponent<UIButtonMessage>().functionName = "OnAdd";
			}
		}

		SetButton(transform.FindChild("Button_Save"), "OnSave");
		SetButton(transform.FindChild("Button_Reset"), "OnReset");
		SetButton(transform.FindChild("Button_Close"), "OnClose");

		CS_REQ_MASTERY packet = new CS_REQ_MASTERY();
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_REQ_MASTERY" });
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	/// <summary>
	/// Draws every entry with its saved plus unsaved points, the tree totals and the points left.
	/// </summary>
	public void SetData()
	{
		MasteryMng.MasteryInpo info = MasteryMng.GetInstance().GetMasteryInfo();

		for (int t = 0; t < TREES.Length; t++)
		{
			Transform tree = transform.FindChild(TREES[t].ToString());
			for (int unit = 0; unit < MasteryMng.MAX_MASTERY; unit++)
			{
				MasteryMng.MasteryData data = MasteryMng.GetInstance().GetMasteryData(TREES[t], unit);
				if (data == null)
					continue;

				Transform entry = tree.FindChild(unit.ToString());
				entry.FindChild("Label_Name").GetComponent<UILabel>().text = data.strName;
				entry.FindChild("Label_Desc").GetComponent<UILabel>().text = data.strAblilty;
				entry.FindChild("Label_Need").GetComponent<UILabel>().text = data.GetNeedString();
				entry.FindChild("Label_Point").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(GetUsePoint(info, data.id), "/", data.iPoint);
				entry.FindChild("Sprite_Lock").gameObject.SetActive(GetTreePoint(info, TREES[t]) < data.iCondition);
			}
			tree.FindChild("Label_Total").GetComponent<UILabel>().text = GetTreePoint(info, TREES[t]).ToString();
		}

		transform.FindChild("Label_Remain").GetComponent<UILabel>().text = GetRemainPoint().ToString();
		transform.FindChild("Label_ResetCost").GetComponent<UILabel>().text = MasteryMng.GetInstance().INIT_COST.ToString();
	}

	private int GetUsePoint(MasteryMng.MasteryInpo info, int id)
	{
		int point = 0;
		MasteryMng.MasteryData data;
		if (info.useList.TryGetValue(id, out data))
			point = data.iUsePoint;
		int add;
		if (m_AddList.TryGetValue(id, out add))
			point += add;
		return point;
	}

	private int GetTreePoint(MasteryMng.MasteryInpo info, MasteryMng.MASTERY_TYPE type)
	{
		int point = 0;
		switch (type)
		{
			case MasteryMng.MASTERY_TYPE.Hero:		point = info.accPoint.heroPoint;	break;
			case MasteryMng.MASTERY_TYPE.Gear:		point = info.accPoint.gearPoint;	break;
			case MasteryMng.MASTERY_TYPE.Utillity:	point = info.accPoint.utilPoint;	break;
		}
		foreach (KeyValuePair<int, int> add in m_AddList)
		{
			if (MasteryMng.GetInstance().GetMasteryData(add.Key).tType == type)
				point += add.Value;
		}
		return point;
	}

	private int GetAddCount()
	{
		int count = 0;
		foreach (int add in m_AddList.Values)
			count += add;
		return count;
	}

	private int GetRemainPoint()
	{
		return MasteryMng.GetInstance().GetRemainPoint() - GetAddCount();
	}

	/// <summary>
	/// An entry takes a point while points are left, the entry is not full and its tree holds the
	/// points the entry's tier asks for.
	/// </summary>
	void OnAdd(GameObject button)
	{
		Transform entry = button.transform.parent;
		MasteryMng.MASTERY_TYPE type = (MasteryMng.MASTERY_TYPE)System.Enum.Parse(typeof(MasteryMng.MASTERY_TYPE), entry.parent.name);
		MasteryMng.MasteryData data = MasteryMng.GetInstance().GetMasteryData(type, int.Parse(entry.name));
		MasteryMng.MasteryInpo info = MasteryMng.GetInstance().GetMasteryInfo();

		if (data == null || GetRemainPoint() <= 0)
			return;
		if (GetUsePoint(info, data.id) >= data.iPoint)
			return;
		if (GetTreePoint(info, type) < data.iCondition)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(data.GetNeedString());
			return;
		}

		if (m_AddList.ContainsKey(data.id))
			m_AddList[data.id]++;
		else
			m_AddList.Add(data.id, 1);

		SetData();
	}

	/// <summary>
	/// Sends the whole list: saved points plus the ones put in here.
	/// </summary>
	void OnSave()
	{
		if (m_AddList.Count == 0)
			return;

		MasteryMng.MasteryInpo info = MasteryMng.GetInstance().GetMasteryInfo();
		Dictionary<int, int> points = new Dictionary<int, int>();
		foreach (KeyValuePair<int, MasteryMng.MasteryData> use in info.useList)
			points[use.Key] = use.Value.iUsePoint;
		foreach (KeyValuePair<int, int> add in m_AddList)
			points[add.Key] = (points.ContainsKey(add.Key) ? points[add.Key] : 0) + add.Value;

		ArrayList list = new ArrayList();
		foreach (KeyValuePair<int, int> point in points)
			list.Add(new MASTERRY_INFO(point.Key, point.Value)._ht2);

		CS_MASTERY_INFOS packet = new CS_MASTERY_INFOS(list);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_MASTERY_INFOS" });
	}

	void OnReset()
	{
		if (PlayerData.CURRENTPLAYER.CP < MasteryMng.GetInstance().INIT_COST)
		{
			UIMng.SELF.HideMasteryUI();
			UIMng.SELF.ShowShopCrystal(ShopCristal.CALL_TYPE.MASTERY);
			return;
		}
		MsgBoxMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendReset", string.Empty, StringMng.GetInstance().Get(1747, MasteryMng.GetInstance().INIT_COST.ToString()));
	}

	void SendReset()
	{
		CS_RESET_MASTERY packet = new CS_RESET_MASTERY();
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_RESET_MASTERY" });
	}

	/// <summary>
	/// MASTERYS holds the saved points, TOTAL the points earned, POINT those spent and COST the
	/// crystal price of a reset.
	/// </summary>
	private void OnReqMastery(Hashtable packet)
	{
		MasteryMng.GetInstance().SetUseList((ArrayList)packet["MASTERYS"], int.Parse(packet["TOTAL"].ToString()), int.Parse(packet["POINT"].ToString()), int.Parse(packet["COST"].ToString()));
		m_AddList.Clear();
		SetData();
	}

	private void OnMasteryInfos(Hashtable packet)
	{
		if (bool.Parse(packet["SUCC"].ToString()))
		{
			MasteryMng.GetInstance().SetUseList((ArrayList)packet["MASTERYS"], int.Parse(packet["TOTAL"].ToString()), int.Parse(packet["POINT"].ToString()));
			m_AddList.Clear();
		}
		SetData();
	}

	/// <summary>
	/// Every point comes back; CRY is the crystal total after paying.
	/// </summary>
	private void OnResetMastery(Hashtable packet)
	{
		MasteryMng.MasteryInpo info = MasteryMng.GetInstance().GetMasteryInfo();
		int total = MasteryMng.GetInstance().GetRemainPoint() + info.accPoint.heroPoint + info.accPoint.gearPoint + info.accPoint.utilPoint;

		PlayerData.CURRENTPLAYER.CP = int.Parse(packet["CRY"].ToString());
		MasteryMng.GetInstance().SetUseList(null, total, 0);
		m_AddList.Clear();
		SetData();
	}

	void OnClose()
	{
		UIMng.SELF.HideMasteryUI();
	}
}
