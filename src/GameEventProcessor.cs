/*
 * A dispatch table for event-related server packets. InitProtocolMap binds each protocol name to a
 * handler. Each handler either forwards the Hashtable to GameEventMng or VipMng, or parses it and
 * publishes an EventDispatcher message for the activity panels.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameEventProcessor : GeneralProcessor
{
	protected override void InitEventMap()
	{
		base.InitEventMap();
	}

	protected override void InitProtocolMap()
	{
		// The daily-pay UI reply goes to VipMng, while the next-day-pay reply goes to
		// GameEventMng.
		m_ProtocolMap["SC_DAYPAY_UI"] = new ProtocolHandler(ON_SC_DAYPAY_UI);
		m_ProtocolMap["SC_NEXT_DAYPAY"] = new ProtocolHandler(ON_SC_NEXT_DAYPAY);
		m_ProtocolMap["SC_MONTH_CARD_DATA"] = new ProtocolHandler(ON_SC_MONTH_CARD_DATA);
		m_ProtocolMap["SC_ACTIVITY_OPEN"] = new ProtocolHandler(ON_SC_ACTIVITY_OPEN);
		m_ProtocolMap["SC_REQUEST_SPEND_RETURN"] = new ProtocolHandler(ON_SC_REQUEST_SPEND_RETURN);
		m_ProtocolMap["SC_GET_SPEND_RETURN_GIFT"] = new ProtocolHandler(ON_SC_GET_SPEND_RETURN_GIFT);
		m_ProtocolMap["SC_REQUEST_SPEND_GACHA"] = new ProtocolHandler(ON_SC_REQUEST_SPEND_GACHA);
		m_ProtocolMap["SC_SPEND_GACHA"] = new ProtocolHandler(ON_SC_SPEND_GACHA);
        m_ProtocolMap["SC_REQUEST_TIMER_DISCOUNT"] = new ProtocolHandler(ON_SC_REQUEST_TIMER_DISCOUNT);
	}

    private void ON_SC_DAYPAY_UI(Hashtable packet)
    {
        VipMng.GetInstance().SetDailyReward(packet);
    }

    private void ON_SC_NEXT_DAYPAY(Hashtable packet)
    {
        GameEventMng.SELF.SetNextDayPay(packet);
    }

    /// 월정액 카드 관련
    private void ON_SC_MONTH_CARD_DATA(Hashtable GPakcet)
    {
        VipMng.GetInstance().RefreshMoonCard((System.Collections.ArrayList)GPakcet["DATA"]);
        string result = GPakcet["RESULT"].ToString();
    }

	/// <summary>
	/// 활동들 활성화 되고 있는 정보
	/// </summary>
	/// <param name="GPacket"></param>
	private void ON_SC_ACTIVITY_OPEN(Hashtable GPacket)
	{
		Hashtable hashTable = GPacket["INFO"] as Hashtable;
		var Activities = GameEventMng.SELF.EventData.Activities;

		// Keys must match an ACTIVITYTYPE name as text. Enum.IsDefined with a string checks names
		// only, so a numeric key such as "1" is skipped. Only types already seeded in Activities
		// are updated.
		foreach (DictionaryEntry de in hashTable)
		{
			if (!Enum.IsDefined(typeof(GameEventData.ACTIVITYTYPE), de.Key.ToString())) continue;
			GameEventData.ACTIVITYTYPE type = (GameEventData.ACTIVITYTYPE)Enum.Parse(typeof(GameEventData.ACTIVITYTYPE), de.Key.ToString());
			if (Activities.ContainsKey(type))
			{
				Activities[type] = int.Parse(de.Value.ToString());
			}
		}
		// Published after the loop even when no entry matched, so listeners re-read the whole
		// dictionary.
		EventDispatcher.SELF.Publish("MANAGE_ACTIVITYS");
	}

	private void ON_SC_REQUEST_SPEND_RETURN(Hashtable GPacket)
	{
		GameEventMng.SELF.SetMySpendReturnInfo(GPacket);
	}

	private void ON_SC_REQUEST_SPEND_GACHA(Hashtable GPacket)
	{
		GameEventMng.SELF.SetMySpendGachaInfo(GPacket);
	}

	private void ON_SC_SPEND_GACHA(Hashtable GPacket)
	{
		string reason = GPacket["REASON"].ToString();
		// "Succ" starts the wheel spin with the won item id and the remaining lottery count.
		// "Close" and "NotEnough" show a message. Any other reason does nothing.
		if (reason == "Succ")
		{
			EventDispatcher.SELF.Publish("GET_ACTIVITY_SPEND_GACHA_GIFT", int.Parse(GPacket["ITEM"].ToString()), int.Parse(GPacket["LOTTERY"].ToString()));
		}
        else if (reason == "Close")
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28010));
        }
        else if (reason == "NotEnough")
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28008));
        }
	}

	private void ON_SC_GET_SPEND_RETURN_GIFT(Hashtable GPacket)
	{
		int totalSpend = int.Parse(GPacket["SPEND"].ToString());
		string result = GPacket["REASON"].ToString();
		// Published for every reason, success or not, so subscribers must check the reason string
		// themselves.
		EventDispatcher.SELF.Publish("GET_ACTIVITY_SPEND_RETURN_GIFT_SUCCESS", totalSpend, result);
	}

    private void ON_SC_REQUEST_TIMER_DISCOUNT(Hashtable GPacket)
    {
        // TimeSpan.Parse needs a text form such as "d.hh:mm:ss"; any other format throws before
        // the event is published.
        TimeSpan activityTime = TimeSpan.Parse(GPacket["TIME"].ToString());
        EventDispatcher.SELF.Publish("REFRESH_ACTIVITY_TIMER_DISCOUNT", activityTime);
    }
}
