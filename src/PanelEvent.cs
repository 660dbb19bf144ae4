using UnityEngine;
using System.Collections;

/// <summary>
/// Event window with one tab per offer: month cards, first purchase, daily return (a reward for
/// buying crystals every day) and the limited activities (spend return, spend lottery, timed
/// discount), whose own panels sit under this one. Activity tabs show only while the server has
/// the activity open (SC_ACTIVITY_OPEN, MANAGE_ACTIVITYS); an activity panel is asked to request
/// its data with REQUEST_ACTIVITY_* and told with CLOSE_ACTIVITY_* when its activity ends.
/// </summary>
public class PanelEvent : GeneralBehaviour
{
	private const int TAB_MOON_CARD = 0;
	private const int TAB_FIRST_BUY = 1;		// UIMng.ShowCrystal(1)
	private const int TAB_DAILY_RETURN = 2;		// UIMng.ShowCrystal(2)
	private const int TAB_SPEND_RETURN = 3;
	private const int TAB_SPEND_GACHA = 4;
	private const int TAB_TIMER_DISCOUNT = 5;
	private const int TAB_MAX = 6;

	private static readonly string[] TAB_PANELS =
	{
		"PanelMoonCard", "PanelFirstBuy", "PanelDailyReturn", "PanelSpendReturn", "PanelSpendGacha", "PanelTimerDiscount",
	};

	private int m_NowTab = -1;
	// Activity panels whose Init already sent their first request.
	private bool[] m_bActivityInit = new bool[TAB_MAX];
	private ArrayList m_MoonCardList = new ArrayList();

	void Awake()
	{
		AddListener(EventDefine.MANAGE_ACTIVITYS, OnManageActivitys);
		AddListener("ON_DAILY_REWARD", OnDailyReward);
		AddListener("ON_NEXT_DAY_PAY_STATUS_BACK", OnNextDayPay);
	}

	public void InitControl()
	{
		Transform back = transform.FindChild("PanelBack");
		for (int i = 0; i < TAB_MAX; i++)
			SetButton(back.FindChild(StringMng.GetInstance().SumString("Tab", i)), StringMng.GetInstance().SumString("OnTab", i));
		SetButton(back.FindChild("Button_Close"), "OnClose");

		Transform firstBuy = transform.FindChild(TAB_PANELS[TAB_FIRST_BUY]);
		SetButton(firstBuy.FindChild("Button_Go"), "OnGoCrystalShop");
		Transform dailyReturn = transform.FindChild(TAB_PANELS[TAB_DAILY_RETURN]);
		SetButton(dailyReturn.FindChild("Button_Get"), "OnGetDailyReward");
		SetButton(dailyReturn.FindChild("Button_Go"), "OnGoCrystalShop");

		RefreshActivityTabs();

		int tab = GameEventMng.SELF.EventData.CurrentUITabIndex;
		ChangeTab(tab < 0 || tab >= TAB_MAX ? TAB_FIRST_BUY : tab);
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	void OnTab0() { ChangeTab(0); }
	void OnTab1() { ChangeTab(1); }
	void OnTab2() { ChangeTab(2); }
	void OnTab3() { ChangeTab(3); }
	void OnTab4() { ChangeTab(4); }
	void OnTab5() { ChangeTab(5); }

	private void ChangeTab(int tab)
	{
		// A closed activity cannot be chosen; the first purchase tab is shown instead.
		if (GetActivityType(tab) >= 0 && !IsActivityOpen(tab))
			tab = TAB_FIRST_BUY;

		m_NowTab = tab;
		GameEventMng.SELF.EventData.CurrentUITabIndex = tab;

		Transform back = transform.FindChild("PanelBack");
		for (int i = 0; i < TAB_MAX; i++)
		{
			transform.FindChild(TAB_PANELS[i]).gameObject.SetActive(i == tab);
			back.FindChild(StringMng.GetInstance().SumString("Tab", i)).FindChild("Background").GetComponent<UISprite>().color = i == tab ? Color.white : UIMng.DISABLE_COLOR;
		}

		switch (tab)
		{
			case TAB_MOON_CARD:
				RefreshMoonCard(m_MoonCardList);
				ConnectMng.GetInstance().SendPacket(new CS_SYNC_MONTH_CARD(), new string[] { "SC_MONTH_CARD_DATA" });
				break;
			case TAB_FIRST_BUY:
				ShowFirstBuy();
				break;
			case TAB_DAILY_RETURN:
				ShowDailyReturn();
				UpdateNeedCristal();
				break;
			case TAB_SPEND_RETURN:
				if (!m_bActivityInit[tab]) transform.FindChild(TAB_PANELS[tab]).GetComponent<PanelSpendReturn>().Init();
				else EventDispatcher.SELF.Publish(EventDefine.REQUEST_ACTIVITY_SPEND_RETURN);
				m_bActivityInit[tab] = true;
				break;
			case TAB_SPEND_GACHA:
				if (!m_bActivityInit[tab]) transform.FindChild(TAB_PANELS[tab]).GetComponent<PanelSpendGacha>().Init();
				else EventDispatcher.SELF.Publish(EventDefine.REQUEST_ACTIVITY_SPEND_GACHA);
				m_bActivityInit[tab] = true;
				break;
			case TAB_TIMER_DISCOUNT:
				if (!m_bActivityInit[tab]) transform.FindChild(TAB_PANELS[tab]).GetComponent<PanelTimerDiscount>().Init();
				else EventDispatcher.SELF.Publish(EventDefine.REQUEST_ACTIVITY_TIMER_DISCOUNT);
				m_bActivityInit[tab] = true;
				break;
		}
	}

	private int GetActivityType(int tab)
	{
		switch (tab)
		{
			case TAB_SPEND_RETURN:		return (int)GameEventData.ACTIVITYTYPE.CONSUMERETURN;
			case TAB_SPEND_GACHA:		return (int)GameEventData.ACTIVITYTYPE.CONSUMELOTTERY;
			case TAB_TIMER_DISCOUNT:	return (int)GameEventData.ACTIVITYTYPE.TIMERDISCOUNT;
		}
		return -1;
	}

	/// <summary>
	/// The server marks an open activity with a value above 0.
	/// </summary>
	private bool IsActivityOpen(int tab)
	{
		int value;
		GameEventMng.SELF.EventData.Activities.TryGetValue((GameEventData.ACTIVITYTYPE)GetActivityType(tab), out value);
		return value > 0;
	}

	private void RefreshActivityTabs()
	{
		Transform back = transform.FindChild("PanelBack");
		for (int i = TAB_SPEND_RETURN; i < TAB_MAX; i++)
			back.FindChild(StringMng.GetInstance().SumString("Tab", i)).gameObject.SetActive(IsActivityOpen(i));
		back.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// An activity that ended while its tab was open is told to stop, and the window falls back to
	/// the first purchase tab.
	/// </summary>
	private void OnManageActivitys(EventData data)
	{
		RefreshActivityTabs();

		if (GetActivityType(m_NowTab) >= 0 && !IsActivityOpen(m_NowTab))
		{
			switch (m_NowTab)
			{
				case TAB_SPEND_RETURN:		EventDispatcher.SELF.Publish(EventDefine.CLOSE_ACTIVITY_SPEND_RETURN);		break;
				case TAB_SPEND_GACHA:		EventDispatcher.SELF.Publish(EventDefine.CLOSE_ACTIVITY_SPEND_GACHA);		break;
				case TAB_TIMER_DISCOUNT:	EventDispatcher.SELF.Publish(EventDefine.CLOSE_ACTIVITY_TIMER_DISCOUNT);	break;
			}
			ChangeTab(TAB_FIRST_BUY);
		}
	}

	/// <summary>
	/// The rewards of the first crystal purchase (CrystalTable, from the login's SC_FIRST_BONUS or SC_REQ_CRINFOS).
	/// </summary>
	private void ShowFirstBuy()
	{
		Transform panel = transform.FindChild(TAB_PANELS[TAB_FIRST_BUY]);
		var rewards = CrystalTable.GetInstance().GetReward();
		for (int i = 0; i < rewards.Count; i++)
			SetRewardSlot(panel.FindChild(StringMng.GetInstance().SumString("Panel", i)), rewards[i].mItemID, rewards[i].mItemID_Count);
	}

	/// <summary>
	/// Today's daily return rewards (VipMng, from SC_DAYPAY_UI); the get button is live while
	/// NewMng marks the reward as ready.
	/// </summary>
	private void ShowDailyReturn()
	{
		Transform panel = transform.FindChild(TAB_PANELS[TAB_DAILY_RETURN]);
		for (int i = 0; i < VipMng.MAX_REWARDCOUNT; i++)
		{
			VipMng.EventCristalReward reward = VipMng.m_EventCristalReward[i];
			SetRewardSlot(panel.FindChild(StringMng.GetInstance().SumString("Panel", i)), reward.mItemID, reward.mItemID_Count);
		}
		panel.FindChild("Button_Get").GetComponent<UIButton>().isEnabled = NewMng.SELF.CheckNew(NewMng.Type.DailyReturn);
	}

	private void SetRewardSlot(Transform slot, int itemID, int count)
	{
		slot.gameObject.SetActive(itemID != 0);
		if (itemID == 0)
			return;
		slot.FindChild("ItemSprite").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(itemID);
		slot.FindChild("LabelItemName").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(ShopTable.GetInstance().GetItemName(itemID), "x", count);
	}

	/// <summary>
	/// How many more crystals today's purchases need before the next daily return reward.
	/// </summary>
	public void UpdateNeedCristal()
	{
		Transform panel = transform.FindChild(TAB_PANELS[TAB_DAILY_RETURN]);
		int need = VipMng.m_NextDayPay;
		int now = VipMng.m_TodayNowCR;

		panel.FindChild("Label_Need").GetComponent<UILabel>().text = need > 0 ? StringMng.GetInstance().Get(6023, need.ToString()) : string.Empty;
		panel.FindChild("PanelSlider").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(now, "/", now + need);
		panel.FindChild("PanelSlider").FindChild("Slider").GetComponent<UISlider>().sliderValue = now + need > 0 ? (float)now / (now + need) : 1f;
	}

	private void OnDailyReward(EventData data)
	{
		if (m_NowTab == TAB_DAILY_RETURN)
			ShowDailyReturn();
	}

	private void OnNextDayPay(EventData data)
	{
		UpdateNeedCristal();
	}

	void OnGetDailyReward()
	{
		CS_GET_DAYPAY packet = new CS_GET_DAYPAY(VipMng.m_RewardID);
		ConnectMng.GetInstance().SendPacket(packet, "SC_DAYPAY_UI", "SC_DAYPAY_UI2");
	}

	void OnGoCrystalShop()
	{
		UIMng.SELF.HideDayPayUI();
		UIMng.SELF.ShowShopCrystal2();
	}

	/// <summary>
	/// Month cards from SC_MONTH_CARD_DATA: each entry holds the card's store id (ITEMID), the days
	/// left (DAY, 0 when not bought) and whether today's crystals were taken (GET).
	/// </summary>
	public void RefreshMoonCard(ArrayList cardList)
	{
		m_MoonCardList = cardList == null ? new ArrayList() : cardList;

		Transform panel = transform.FindChild(TAB_PANELS[TAB_MOON_CARD]);
		for (int i = 0; i < m_MoonCardList.Count; i++)
		{
			Hashtable card = (Hashtable)m_MoonCardList[i];
			int day = int.Parse(card["DAY"].ToString());
			bool bGet = bool.Parse(card["GET"].ToString());

			Transform slot = panel.FindChild(StringMng.GetInstance().SumString("Card", i));
			slot.FindChild("Label_Day").GetComponent<UILabel>().text = day.ToString();

			// Bought cards give their crystals once a day; a card not bought leads to the shop.
			Transform get = slot.FindChild("Button_Get");
			get.GetComponent<UIButtonMessage>().target = gameObject;
			get.GetComponent<UIButtonMessage>().functionName = day > 0 ? "OnGetMoonCard" : "OnGoCrystalShop";
			get.GetComponent<UIButton>().isEnabled = day <= 0 || !bGet;
		}
	}

	/// <summary>
	/// The button sends itself; its card slot is "Card<index>".
	/// </summary>
	void OnGetMoonCard(GameObject button)
	{
		int index = int.Parse(button.transform.parent.name.Substring(4));
		if (index >= m_MoonCardList.Count)
			return;

		Hashtable card = (Hashtable)m_MoonCardList[index];
		CS_GET_MONTH_CARD packet = new CS_GET_MONTH_CARD(card["ITEMID"].ToString());
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_MONTH_CARD_DATA" });
	}

	void OnClose()
	{
		GameEventMng.SELF.EventData.CurrentUITabIndex = -1;
		UIMng.SELF.HideDayPayUI();
	}
}
