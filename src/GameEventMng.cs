/*
 * A lazily created singleton that turns daily-pay and spend-activity packets into stored state and
 * UI events. Outgoing requests go through ConnectMng, together with the names of the replies they
 * wait for. GameEventProcessor routes those replies back into the Set methods here. Each Set
 * method parses the Hashtable and publishes an EventDispatcher message that panels listen for.
 * Daily-reward data lives in one GameEventData, which is created on the first use of EventData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 보옥 활동 관리
/// </summary>
public class GameEventMng
{
	private GameEventMng() { }
	static GameEventMng instance = null;

	private GameEventData m_EventData;

	#region ########## PROPERTY ##########
	public static GameEventMng SELF
	{
		get
		{
			if (instance == null)
			{
				instance = new GameEventMng();
				instance.Init();
			}
			return instance;
		}
	}
	public GameEventData EventData
	{
		get 
		{ 
			if(m_EventData == null)
			{
				m_EventData = new GameEventData();	
			}
			return m_EventData; 
		}
	}
	#endregion
	
	#region ########## FUNCTION ##########
	private void Init()
	{
	}

	public int GetNextDayPay()
	{
		// Reads the field rather than the EventData property, so -1 means no GameEventData exists
		// yet; calling this does not create one.
		if (m_EventData == null) return -1;
		return m_EventData.NextDayPay;
	}

	public GameEventData.EventCristalReward[] GetRewards()
	{
		return EventData.GetRewards();
	}

	public void RequestNextDayPay()
	{
		CS_DAYPAY_UI PDH = new CS_DAYPAY_UI();
		string[] names = new string[] { "SC_NEXT_DAYPAY" };
		ConnectMng.GetInstance().SendPacket(PDH, names);
	}

	public void GetEvent() //서버에 보냄
	{
		// Sends the PID stored by the last SetReward; before any SetReward it is the int default
		// 0.
		CS_GET_DAYPAY packet = new CS_GET_DAYPAY(EventData.PID);
		string[] PN = new string[] { "SC_DAYPAY_UI", "SC_DAYPAY_UI2" };
		ConnectMng.GetInstance().SendPacket(packet, PN);
	}

	public bool AbleReward()
	{
		return EventData.AbleReward;
	}

	public void SetNextDayPay(Hashtable GPakcet)
	{
		// These values go into VipMng's static fields, not into GameEventData.NextDayPay, before
		// listeners are told to refresh.
		VipMng.m_PacketNum	= int.Parse(GPakcet["PNUM"].ToString());
		VipMng.m_NextDayPay = int.Parse(GPakcet["NEED"].ToString());										// 다음 날에 결제해야 할 캐시 
		VipMng.m_TodayNowCR	= int.Parse(GPakcet["NOW"].ToString());											// 오늘 까지의 결제량

		EventDispatcher.SELF.Publish("ON_NEXT_DAY_PAY_STATUS_BACK");
	}

	public void SetReward(Hashtable packet)
	{
		// The reward counts as claimable only when the packet's NAME is exactly "ON_SC_DAYPAY_UI";
		// any other name stores the data as not claimable.
		EventData.SetReward(packet, packet["NAME"].ToString().Equals("ON_SC_DAYPAY_UI"));
		EventDispatcher.SELF.Publish("ON_DAILY_REWARD");
	}

    /// <summary>
    /// 지난 1주일간 소모 적립보상 정보
    /// </summary>
    public void SetMySpendReturnInfo(Hashtable GPacket)
    {
		int totalSpend = int.Parse(GPacket["SPEND"].ToString());
		TimeSpan restActivityTime = TimeSpan.Parse(GPacket["TIME"].ToString());
		Hashtable hashTable = GPacket["INFO"] as Hashtable;
		Dictionary<int, int> info = new Dictionary<int, int>();

		// Keys and values are parsed to int. Two keys that parse to the same number make
		// Dictionary.Add throw before anything is published.
		foreach (DictionaryEntry de in hashTable)
		{
			int key = int.Parse(de.Key.ToString());
			int value = int.Parse(de.Value.ToString());
			info.Add(key, value);
		}

		EventDispatcher.SELF.Publish("REFRESH_ACTIVITY_SPEND_RETURN", totalSpend, restActivityTime, info);
    }

    /// <summary>
    /// 지난 1주일간 소모 복불복
    /// </summary>
    /// <param name="GPacket"></param>
    public void SetMySpendGachaInfo(Hashtable GPacket)
    {
		int lottery = int.Parse(GPacket["LOTTERY"].ToString());
		TimeSpan restActivityTime = TimeSpan.Parse(GPacket["TIME"].ToString());

		EventDispatcher.SELF.Publish("REFRESH_ACTIVITY_SPEND_GACHA", lottery, restActivityTime);
    }

	#endregion
}
