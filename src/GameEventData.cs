/*
 * Holds the client-side state for the daily-pay reward and the timed activities. GameEventMng
 * fills it from server packets. SetReward copies five reward slots and a PID from a packet, and
 * GetEvent later sends that PID back to claim the reward. Activities maps each activity type to
 * the value that ON_SC_ACTIVITY_OPEN writes from the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 보옥 활동 데이타 모듈
/// </summary>
public class GameEventData
{
	public enum ACTIVITYTYPE
	{
		DAILYRETURN = 0,
		CONSUMERETURN = 1,
		CONSUMELOTTERY,
		TIMERDISCOUNT,
	}
	public struct EventCristalReward
	{
		public int mItemID;
		public int mItemID_Count;
	}

	/// <summary>
	/// Size of the reward array; SetReward fills indexes 0 to 4 from keys B1..B5 and their count
	/// keys B1C..B5C.
	/// </summary>
	const int MAX_REWARDCOUNT = 5;

	private int m_NextDayPay;
	private EventCristalReward[] m_EventCristalReward = new EventCristalReward[MAX_REWARDCOUNT];
	private int m_pNum;
	private int m_nPID;
	private bool bAbleReward;
	private int m_CurrentUITabIndex = -1;
	private Dictionary<ACTIVITYTYPE, int> mActivities = new Dictionary<ACTIVITYTYPE,int>(); 
	public int NextDayPay{
		get {return m_NextDayPay;}
		set {m_NextDayPay = value;}
	}
	public int Num
	{
		get { return m_pNum; }
		set { m_pNum = value; }
	}
	public int PID							//수령할때 서버에 보내야 하는 것
	{
		get { return m_nPID; }
		set { m_nPID = value; }
	}
	public int CurrentUITabIndex
	{
		get { return m_CurrentUITabIndex; }
		set { m_CurrentUITabIndex = value; }
	}
	public bool AbleReward
	{
		get {return bAbleReward;}
		set {bAbleReward = value;}
	}
	public Dictionary<ACTIVITYTYPE, int> Activities
	{
		get { 
			// The dictionary is seeded only on first read, with three types set to 0. DAILYRETURN
			// is not added, so ON_SC_ACTIVITY_OPEN drops any value sent for it, because it only
			// updates keys that already exist.
			if (mActivities.Count == 0)
			{
				mActivities.Add(ACTIVITYTYPE.CONSUMERETURN, 0);
				mActivities.Add(ACTIVITYTYPE.CONSUMELOTTERY, 0);
				mActivities.Add(ACTIVITYTYPE.TIMERDISCOUNT, 0);
			}
			return mActivities; 
		}
	}
	/// <summary>
	/// Returns the array itself, so callers see any later writes made by SetReward.
	/// </summary>
	public EventCristalReward[] GetRewards()
	{
		return m_EventCristalReward;
	}
	public void SetReward(Hashtable packet, bool ableReward)
	{
		AbleReward = ableReward;
		// Each key read here must be present and hold an integer string. A missing key throws at
		// ToString and a non-numeric value throws in int.Parse; fields assigned before that point
		// stay changed.
		PID = int.Parse(packet["PID"].ToString());

		m_EventCristalReward[0].mItemID = int.Parse(packet["B1"].ToString());
		m_EventCristalReward[0].mItemID_Count = int.Parse(packet["B1C"].ToString());

		m_EventCristalReward[1].mItemID = int.Parse(packet["B2"].ToString());
		m_EventCristalReward[1].mItemID_Count = int.Parse(packet["B2C"].ToString());

		m_EventCristalReward[2].mItemID = int.Parse(packet["B3"].ToString());
		m_EventCristalReward[2].mItemID_Count = int.Parse(packet["B3C"].ToString());

		m_EventCristalReward[3].mItemID = int.Parse(packet["B4"].ToString());
		m_EventCristalReward[3].mItemID_Count = int.Parse(packet["B4C"].ToString());

		m_EventCristalReward[4].mItemID = int.Parse(packet["B5"].ToString());
		m_EventCristalReward[4].mItemID_Count = int.Parse(packet["B5C"].ToString());
	}
}
