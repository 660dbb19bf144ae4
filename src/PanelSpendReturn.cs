/*
 * Shows a spend-return activity: six reward slots, each tied to a spend threshold from
 * SpendReturnXml, a countdown, and a popup to view or claim a slot. Init names the slots and asks
 * the server for state, which arrives at Refresh as total spend, remaining time and each
 * threshold's status. Refresh colors the slots and starts a one-second timer. OnShowGiftInfo's
 * button either jumps to the shop or sends a claim, and the server's answer comes back through
 * GetGift.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PanelSpendReturn : GeneralBehaviour
{
	private Transform mTrans;
	/// <summary>
	/// Filled by index in Awake; Refresh parses every slot's name as an int, so all six must have
	/// been named by SetGiftsData.
	/// </summary>
	private Transform[] mGifts = new Transform[6];
	private Transform mSpend;
	private Transform mGiftInfo;
	private Transform mPanelGifts;
	private UILabel mActivityTime;
	private UILabel mNotice;

	/// <summary>
	/// Threshold to status: 0 is claimable once reached, 1 is already claimed. Replaced whole on
	/// each Refresh and updated in GetGift.
	/// </summary>
	private Dictionary<int,int> mSpendReturnInfo = new Dictionary<int, int>();
	private int mTotalSpend = 0;
	/// <summary>
	/// Loses a second on each UpdateActivityTime tick; zero or less means ended, which OnGetGift
	/// checks before sending a claim.
	/// </summary>
	private TimeSpan mActivityRestTime;
	private int mSelectSpend = 0;

	void Awake()
	{
		mTrans = transform;
		mSpend = mTrans.FindChild("PanelGifts").FindChild("Spend").FindChild("Label2");
		mActivityTime = mTrans.FindChild("ActivityTime").FindChild("Label").GetComponent<UILabel>();
		mGiftInfo = mTrans.FindChild("PanelGiftInfo");
		mNotice = mGiftInfo.FindChild("Label").GetComponent<UILabel>();
		mPanelGifts = mTrans.FindChild("PanelGifts").FindChild("Gifts");

		for(int i = 0; i < 6; i++)
		{
			mGifts[i] = mPanelGifts.GetChild(i);
		}

		AddListener (EventDefine.REFRESH_ACTIVITY_SPEND_RETURN, Refresh);
		AddListener (EventDefine.GET_ACTIVITY_SPEND_RETURN_GIFT, GetGift);
		AddListener (EventDefine.CLOSE_ACTIVITY_SPEND_RETURN, CloseActivity);
		AddListener (EventDefine.REQUEST_ACTIVITY_SPEND_RETURN, Request);
	}

	public void Init() 
	{
		mTrans.FindChild("PanelGifts").FindChild("Spend").FindChild("Label1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28000);
		SetGiftsData ();

		CS_REQUEST_SPEND_RETURN csRequestSpendGacha = new CS_REQUEST_SPEND_RETURN ();
		SendJSon.Instance.SendData (TOOSocket.GetInstance ().Sock, csRequestSpendGacha._ht);
	}

	private void SetGiftsData()
	{
		int i = 0;
		foreach(KeyValuePair<int,int> kv in GameEventXmlParser.SELF.SpendReturnXml)
		{
			int spend = kv.Key;
			int pid = kv.Value;
			
			// The slot's name becomes its threshold, e.g. "300", and later code finds or parses
			// slots by it. Slot i takes the i-th entry in the dictionary's enumeration order, and
			// more than six entries would index past mGifts.
			mGifts[i].name = spend.ToString();
			mGifts[i].FindChild("Crystal").FindChild("Label").GetComponent<UILabel>().text = spend.ToString();
			mGifts[i].FindChild("Name").GetComponent<UILabel>().text = ShopTable.GetInstance().GetShopItem(pid).strName;
			i++;
		}
	}

	private void Request(EventData data)
	{
		CancelInvoke("UpdateActivityTime");
		CS_REQUEST_SPEND_RETURN csRequestSpendGacha = new CS_REQUEST_SPEND_RETURN ();
		SendJSon.Instance.SendData (TOOSocket.GetInstance ().Sock, csRequestSpendGacha._ht);
	}

	private void Refresh(EventData data)
	{
		// Stops any running countdown so a second Refresh does not add a timer that takes off two
		// seconds per tick.
		CancelInvoke("UpdateActivityTime");
		mTotalSpend = (int)data.args [0];
		mActivityRestTime = (TimeSpan) data.args [1];
		mSpendReturnInfo = (Dictionary<int, int>)data.args [2];

		mSpend.GetComponent<UILabel>().text = mTotalSpend.ToString();

		foreach(Transform t in mGifts)
		{
			int spend = int.Parse(t.name);
			// Because of &&, status is read only for reached thresholds, so the dictionary must
			// hold each of them. With 500 spent, a 300 slot at 0 is claimable, at 1 shows Already,
			// and a 1000 slot is greyed.
			if(mTotalSpend >= spend && mSpendReturnInfo[spend] == 0)
			{
				t.FindChild("Item").FindChild("Sprite").GetComponent<UISprite>().color = Color.white;
				t.FindChild("Name").gameObject.SetActive(true);
				t.FindChild("Already").gameObject.SetActive(false);
			}
			else if(mTotalSpend >= spend && mSpendReturnInfo[spend] == 1)
			{
				t.FindChild("Item").FindChild("Sprite").GetComponent<UISprite>().color = Color.white;
				t.FindChild("Name").gameObject.SetActive(false);
				t.FindChild("Already").gameObject.SetActive(true);
			}
			else
			{
				t.FindChild("Item").FindChild("Sprite").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
				t.FindChild("Name").gameObject.SetActive(true);
				t.FindChild("Already").gameObject.SetActive(false);
			}
		}

		InvokeRepeating("UpdateActivityTime", 1, 1);
	}

	private void CloseActivity(EventData data)
	{
		// Zeroes the remaining time, so OnGetGift refuses claims and a still-running timer ends
		// the countdown on its next tick.
		mActivityRestTime -= mActivityRestTime;
		mActivityTime.text = StringMng.GetInstance().Get(28012);
		NewMng.SELF.SetNew (NewMng.Type.SpendReturn, 0);
		NewMng.SELF.ShowEventNew ();
	}

	private void UpdateActivityTime()
	{
		mActivityRestTime -= new TimeSpan (0, 0, 1);
		if(mActivityRestTime.Ticks <= 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28012);
			CancelInvoke("UpdateActivityTime");
			NewMng.SELF.SetNew (NewMng.Type.SpendReturn, 0);
			NewMng.SELF.ShowEventNew ();
			return;
		}

		// With 1 day 2 h 30 min left this shows string 28001 with 1, 2 and 30; with 45 min and no
		// hours, 28016 with 45. Under a minute it shows 0 minutes.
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

	private void OnShowGiftInfo(GameObject go)
	{
		int spend = int.Parse(go.transform.name);
		int pid = GameEventXmlParser.SELF.SpendReturnXml[spend];
		mSelectSpend = spend;

		mGiftInfo.gameObject.SetActive(true);
		List<string> giftIds = ShopTable.GetInstance().GetShopItem(pid).packageID;
		List<string> giftCounts = ShopTable.GetInstance().GetShopItem(pid).packageCount;
		mGiftInfo.FindChild("Title").FindChild("Label").GetComponent<UILabel>().text = ShopTable.GetInstance().GetShopItem(pid).strName;

		Transform giftInfo = mGiftInfo.FindChild("Items").FindChild("Grid");

		// Shows at most six items, one per cell; giftCounts is read at the same index, so it must
		// be at least that long.
		for(int i = 0; i < (giftIds.Count > 6 ? 6 : giftIds.Count); i++)
		{
			giftInfo.GetChild (i).name = giftIds [i];
			giftInfo.GetChild (i).gameObject.SetActive (true);
			
			giftInfo.GetChild (i).FindChild ("Sprite").GetComponent<UISprite> ().spriteName = ShopTable.GetInstance ().GetSpriteName (int.Parse (giftIds [i]));
			giftInfo.GetChild (i).FindChild ("Sprite").GetComponent<UISprite> ().MakePixelPerfect ();
			giftInfo.GetChild (i).FindChild ("Label").GetComponent<UILabel> ().text = Util.NewLine (ShopTable.GetInstance ().GetShopItem (int.Parse (giftIds [i])).strName, '(');
			int number = int.Parse(giftCounts[i]);
			if(number <= 1)
			{
				giftInfo.GetChild (i).FindChild ("Number").gameObject.SetActive (false);
			}
			else
			{
				giftInfo.GetChild (i).FindChild ("Number").gameObject.SetActive (true);
				giftInfo.GetChild (i).FindChild ("Number").FindChild ("Label").GetComponent<UILabel> ().text = giftCounts [i];
			}
		}
		
		// Hides the grid cells past the item count; these are found by position, so the grid must
		// have six cells.
		if (giftIds.Count < 6)
		{
			for (int i = 0; i < 6 - giftIds.Count; i++)
			{
				giftInfo.GetChild (i + giftIds.Count).gameObject.SetActive (false);
			}
		}
		
		Transform button = mGiftInfo.FindChild ("Get");
		
		// Read before the checks below, so the threshold must be in mSpendReturnInfo even when not
		// yet reached.
		int getStatus = mSpendReturnInfo [spend];

		// The threshold check wins over the claim status: with 600 spent, a 1000 slot asks for 400
		// more. The button's UIButtonMessage sends the method named in functionName when clicked.
		if(mTotalSpend < spend)
		{
			mNotice.gameObject.SetActive(true);
			mNotice.color = Color.red;
			mNotice.text = StringMng.GetInstance().Get(28002, new string[]{(spend - mTotalSpend).ToString(), ShopTable.GetInstance().GetShopItem(pid).strName});
			button.gameObject.SetActive(true);
			button.FindChild("Sprite").GetComponent<UISprite>().spriteName = "Button02";
			button.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28004);
			button.GetComponent<UIButtonMessage>().functionName = "OnGoToSpend";
			mGiftInfo.FindChild("Already").gameObject.SetActive(false);
		}
		else if(getStatus == 1)
		{
			mNotice.gameObject.SetActive(false);
			button.gameObject.SetActive(false);
			mGiftInfo.FindChild("Already").gameObject.SetActive(true);
		}
		else
		{
			mNotice.gameObject.SetActive(true);
			mNotice.color = UIMng.ENABLE_GREEN_COLOR;
			mNotice.text = StringMng.GetInstance().Get(28003);
			button.gameObject.SetActive(true);
			button.FindChild("Sprite").GetComponent<UISprite>().spriteName = "Button03";
			button.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1330);
			button.GetComponent<UIButtonMessage>().functionName = "OnGetGift";
			mGiftInfo.FindChild("Already").gameObject.SetActive(false);
		}
	}

	private void GetGift(EventData data)
	{
		int spend = (int)data.args [0];
		string result = (string)data.args [1];

		// Marks the slot claimed locally, finding it by its threshold name, without waiting for
		// another Refresh.
		if (result == "Succ")
		{
			mSpendReturnInfo[spend] = 1;
			mPanelGifts.FindChild(spend.ToString()).FindChild("Name").gameObject.SetActive(false);
			mPanelGifts.FindChild(spend.ToString()).FindChild("Already").gameObject.SetActive(true);
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(16006, new string[] {ItemTable.GetInstance().GetItemByID((GameEventXmlParser.SELF.SpendReturnXml[spend])).strName, string.Empty}));
			// Clears the new marker only once no reached threshold is left unclaimed.
			if(!CheckNew())
			{
				NewMng.SELF.SetNew(NewMng.Type.SpendReturn, 0);
				NewMng.SELF.ShowEventNew();
			}
		}
		else if (result == "Already")
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28009));
		}
		else if (result == "Close")
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28010));
		}
		else if (result == "NotEnough")
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28011));
		}
	}

	private bool CheckNew()
	{
		// With 500 spent and {300:1, 500:0} this returns true.
		foreach(KeyValuePair<int,int> kv in mSpendReturnInfo)
		{
			if(mTotalSpend >= kv.Key && kv.Value == 0)
			{
				return true;
			}
		}

		return false;
	}


	private void OnShowItemInfo(GameObject go)
	{
		UIMng.SELF.ShowItemInfoTip(int.Parse(go.transform.name));
	}

	private void OnGoToSpend()
	{
		MsgBoxMng.GetInstance ().ShowMessageBox_None (StringMng.GetInstance().Get(28013));
		UIMng.SELF.HideDayPayUI ();
		UIMng.SELF.Jump (UIMng.WhatCanDo.HeroShop);
	}

	private void OnGetGift()
	{
		// Refuses claims once the time is at or below zero, whether it ticked out or CloseActivity
		// zeroed it.
		if(mActivityRestTime.Ticks <= 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28010);
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28010));
			return;
		}

		mGiftInfo.gameObject.SetActive(false);
		CS_GET_SPEND_RETURN_GIFT csSpendReturnGetGift = new CS_GET_SPEND_RETURN_GIFT (mSelectSpend);
		SendJSon.Instance.SendData (TOOSocket.GetInstance().Sock, csSpendReturnGetGift._ht);
	}

	private void OnCloseGiftInfo()
	{
		mSelectSpend = 0;
		mGiftInfo.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		// The countdown restarts only when a later Refresh supplies a new remaining time.
		CancelInvoke ("UpdateActivityTime");
	}
}
