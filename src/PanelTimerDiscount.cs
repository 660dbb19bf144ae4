/*
 * Runs the countdown label of a timed-discount activity. Init and the request event send
 * CS_REQUEST_TIMER_DISCOUNT to the server. The refresh event delivers the remaining time, which
 * restarts a repeating UpdateActivityTime every second. Each tick takes off a second and shows
 * days, hours or minutes; at zero or below it shows the end text and stops.
 */
using UnityEngine;
using System;

public class PanelTimerDiscount : GeneralBehaviour 
{
	private Transform mTrans;
	private UILabel mActivityTime;
	private TimeSpan mActivityRestTime;
	
	void Awake()
	{
		mTrans = transform;
		mActivityTime = mTrans.FindChild("ActivityTime").FindChild("Label").GetComponent<UILabel>();
		
		AddListener (EventDefine.REFRESH_ACTIVITY_TIMER_DISCOUNT, Refresh);
		AddListener (EventDefine.CLOSE_ACTIVITY_TIMER_DISCOUNT, CloseActivity);
		AddListener (EventDefine.REQUEST_ACTIVITY_TIMER_DISCOUNT, Request);
	}

	public void Init() 
	{
		CS_REQUEST_TIMER_DISCOUNT csRequestSpendGacha = new CS_REQUEST_TIMER_DISCOUNT ();
		SendJSon.Instance.SendData (TOOSocket.GetInstance ().Sock, csRequestSpendGacha._ht);
	}

	private void Request(EventData data)
	{
		CancelInvoke("UpdateActivityTime");
		CS_REQUEST_TIMER_DISCOUNT csRequestSpendGacha = new CS_REQUEST_TIMER_DISCOUNT ();
		SendJSon.Instance.SendData (TOOSocket.GetInstance ().Sock, csRequestSpendGacha._ht);
	}

	private void Refresh(EventData data)
	{
		// Cancelling first keeps repeated refreshes from stacking timers that would each take off
		// a second per tick.
		CancelInvoke("UpdateActivityTime");
		mActivityRestTime = (TimeSpan) data.args [0];

		InvokeRepeating("UpdateActivityTime", 1, 1);
	}

	private void UpdateActivityTime()
	{
		// E.g. 30 seconds left becomes 29; Days and Hours are 0, so only string 28016 with minutes
		// "0" is shown.
		mActivityRestTime -= new TimeSpan (0, 0, 1);
		if(mActivityRestTime.Ticks <= 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28012);
			CancelInvoke("UpdateActivityTime");
			return;
		}
		
		if (mActivityRestTime.Days != 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28001, new string[]{mActivityRestTime.Days.ToString(), mActivityRestTime.Hours.ToString(), mActivityRestTime.Minutes.ToString()});
		}
		else if (mActivityRestTime.Days == 0 && mActivityRestTime.Hours != 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28015, new string[]{mActivityRestTime.Hours.ToString(), mActivityRestTime.Minutes.ToString()});
		}
		else if (mActivityRestTime.Days == 0 && mActivityRestTime.Hours == 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28016, new string[]{mActivityRestTime.Minutes.ToString()});
		}
	}
	
	private void CloseActivity(EventData data)
	{
		// Subtracting the span from itself gives zero, so a still-scheduled tick goes negative and
		// ends the countdown.
		mActivityRestTime -= mActivityRestTime;
		mActivityTime.text = StringMng.GetInstance().Get(28012);
	}

	private void OnGoToHeroGacha()
	{
		UIMng.SELF.Jump (UIMng.WhatCanDo.HeroShop);
		UIMng.SELF.HideDayPayUI ();
	}
}
