/*
 * Runs the crystal shop window: the purchasable crystal items, VIP progress and either a
 * first-purchase or a daily reward panel. Awake listens for daily reward updates and requests the
 * daily pay data. Init wires buttons and sends a crystal info request. The processor answers by
 * publishing ON_SC_REQ_CRINFOS, which drives RefreshItemList; that stores the list and then
 * redraws the grid, the VIP block and the reward panel. The static m_callType records which screen
 * opened the shop, so hiding it can return there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopCristal : GeneralBehaviour
{	
	const string PanelName = "Panel";

	UILabel Label_Crystal;
	UISlider m_Slider;

	GameObject m_Grid;

	public GameObject m_ItemPrefab = null;	
	/// <summary>
	/// Grid entries keyed by crystal item id. The keys come from GetShowList, so they never repeat.
	/// </summary>
	Dictionary<int, GameObject> m_MyItemList = new Dictionary<int, GameObject>();

	public enum CALL_TYPE
	{
		NONE,
		MASTERY,
		SHIELD,
	}

	/// <summary>
	/// Static, so a caller can set it before the window exists. CheckCallType consumes it and
	/// resets it.
	/// </summary>
	public static CALL_TYPE m_callType = CALL_TYPE.NONE;
	public static void SetCallType(CALL_TYPE type)
	{
		m_callType = type;
	}

	void Awake()
	{
		AddListener("ON_DAILY_REWARD", ShowReward);
		// The daily pay request is sent as soon as the object wakes, before Init runs.
		ConnectMng.GetInstance().SendPacket(new CS_DAYPAY_UI(), "SC_DAYPAY_UI", "SC_DAYPAY_UI2");
	}

	public void Init()
	{
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Label-Title").GetComponent<UILabel>().text  = StringMng.GetInstance().Get(1207);
		transform.FindChild("ButtonShop").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("ButtonShop/Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2077);

		// Both reward panels start hidden. ShowReward picks one once the crystal info reply
		// arrives.
		transform.FindChild("PanelReward2").gameObject.SetActive(false);
		transform.FindChild("PanelReward").gameObject.SetActive(false);

		Transform button = transform.FindChild("PanelReward2/RewardNode/Button_Req");
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1330);

		m_Grid = transform.FindChild("PanelCristal/PanelItems/Grid").gameObject;

		RequestCristalInfo();
	}

	public void RequestCristalInfo()
	{		
		// The request carries the purchase platform type. The reply is routed through
		// VIPProcessor, which republishes it as the event listened for below.
		CS_REQ_CRINFOS req = new CS_REQ_CRINFOS((int)Purchase.PS_TYPE);		
		ConnectMng.GetInstance().SendPacket(req, "SC_REQ_CRINFOS");		
		AddListener("ON_SC_REQ_CRINFOS", RefreshItemList);
	}	

	public void RefreshItemList(EventData data)
	{
		Util.CustomLog("------------------------------------RefreshItemList");
		// The first event argument is the CRINFO array from the packet. It must be stored in
		// CrystalTable before RefreshCrystalList, whose item labels read from that table.
		CrystalTable.GetInstance().SetItemList((ArrayList)data.args[0]);	
		RefreshCrystalList();
		SetVip();
		ShowReward(null);
	}

	void ShowShop()
	{
		UIMng.SELF.HideShopCrystal();
		UIMng.SELF.ShowStorePanel(PanelNewShopUI.CALL_TYPE.CRYSTAL_SHOP, -1);
	}

	public void SetVip()
	{
		transform.FindChild("Panel_Vip").gameObject.SetActive(true);

		Label_Crystal = transform.FindChild("Panel_Vip/PanelSlider/Label").GetComponent<UILabel>();
		m_Slider = transform.FindChild("Panel_Vip/PanelSlider/Slider").GetComponent<UISlider>();

		// Mirrors PanelVip.InitControl. Example: level 3 with a next price of 2000 and 1500 owned
		// shows "1500/2000", a slider at 0.75 and a hint of 500 for VIP4.
		int maxNeedCristal = VipTable.GetInstance().GetButCrystal(VipMng.GetInstance().GetVIPLevel() + 1);

		// A 0 price for the next level is replaced by the current total, so the slider is full
		// instead of dividing by zero.
		if (maxNeedCristal == 0)
		{
			maxNeedCristal = VipMng.GetInstance().GetTotalCristal();
		}

		Label_Crystal.text = StringMng.GetInstance().SumString(VipMng.GetInstance().GetTotalCristal().ToString(), "/", maxNeedCristal.ToString());

		transform.FindChild("Panel_Vip/CurrentVip").GetComponent<UISprite>().spriteName = UiString.Number[VipMng.GetInstance().GetVIPLevel()];
		transform.FindChild("Panel_Vip/CurrentVip").GetComponent<UISprite>().MakePixelPerfect();

		if (VipMng.GetInstance().GetTotalCristal() != 0)
		{
			m_Slider.sliderValue = (float)VipMng.GetInstance().GetTotalCristal() / (float)maxNeedCristal;
		}
		else
		{
			m_Slider.sliderValue = 0;
		}

		transform.FindChild("Panel_Vip/Button_Vip").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Panel_Vip/Button_Vip/Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2022);
        
		int needCrystal = maxNeedCristal - VipMng.GetInstance().GetTotalCristal();

		// The target level is capped at 10 for the text, although the hint is shown only below
		// level 10 anyway.
		int curVip = VipMng.GetInstance().GetVIPLevel() + 1;
		if (curVip > 10)
			curVip = 10;

		if(VipMng.GetInstance().GetVIPLevel() < 10)
		{
			transform.FindChild("Panel_Vip/Label").gameObject.SetActive(true);
			transform.FindChild("Panel_Vip/Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1969, needCrystal.ToString(), "VIP" + curVip.ToString());
		}
		else
		{
			transform.FindChild("Panel_Vip/Label").gameObject.SetActive(false);
		}
	}

	public void ShowReward(EventData data)
	{
		// Any crystals owned switches from the first-purchase panel to the daily reward panel. The
		// data argument is ignored, so RefreshItemList can pass null.
		bool isDaily = VipMng.GetInstance().GetTotalCristal() > 0;
		transform.FindChild("PanelReward2").gameObject.SetActive(isDaily);
		transform.FindChild("PanelReward").gameObject.SetActive(!isDaily);

		if (isDaily)
		{
			ShowDailyReward();
		}
		else
		{
			ShowFirstPayReward();
		}		
	}

	void ShowFirstPayReward()
	{
		transform.FindChild("PanelReward/Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1971);

		// Fills slot "Panel" + i for each reward with a nonzero item id. Slots with an empty id
		// keep whatever they showed before.
		for (int i = 0; i < CrystalTable.GetInstance().GetReward().Count; i++)
		{
			if (CrystalTable.GetInstance().GetReward()[i].mItemID != 0)
			{
				Transform parent = transform.FindChild("PanelReward").FindChild(PanelName + i.ToString());
				parent.FindChild("ItemSprite").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetShopItem(CrystalTable.GetInstance().GetReward()[i].mItemID).strSprite;

				string itemName = ShopTable.GetInstance().GetShopItem(CrystalTable.GetInstance().GetReward()[i].mItemID).strName;
				// Counts above 1 join name, "x" and count. For example, item "Potion" with count 3
				// is combined with "x" and "3".
				if (CrystalTable.GetInstance().GetReward()[i].mItemID_Count > 1)
				{
					itemName = StringMng.GetInstance().SumString(itemName, "x", CrystalTable.GetInstance().GetReward()[i].mItemID_Count.ToString());
				}
				parent.FindChild("LabelItemName").GetComponent<UILabel>().text = Util.NewLine(itemName, '(');
			}                                
		}        
	}

	void ShowDailyReward()
	{
		Transform panel = transform.FindChild("PanelReward2");

		Transform rewardNode = panel.FindChild("RewardNode");
		Transform rewardNode2 = panel.FindChild("RewardNode2");
		// A negative next-day amount hides the progress slider and its description.
		if (VipMng.m_NextDayPay < 0)
		{
			rewardNode.FindChild("PanelSlider").gameObject.SetActive(false);
			rewardNode.FindChild("Label_Desc").gameObject.SetActive(false);
		}

		// Stays true only when every reward slot has item id 0. In that case the alternate node
		// with a fixed message replaces the reward node.
		bool emitReward = true;
		for (int i = 0; i < VipMng.MAX_REWARDCOUNT; ++i)
		{
			VipMng.EventCristalReward m_reward = VipMng.m_EventCristalReward[i];
			if (m_reward.mItemID == 0)
				continue;

			emitReward = false;

			Transform parent = rewardNode.FindChild(PanelName + i.ToString());
			parent.FindChild("ItemSprite").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetShopItem(m_reward.mItemID).strSprite;
			parent.FindChild("ItemSprite").GetComponent<UISprite>().MakePixelPerfect();
			string itemName = ShopTable.GetInstance().GetShopItem(m_reward.mItemID).strName;
			if (m_reward.mItemID_Count > 1)
			{
				itemName = StringMng.GetInstance().SumString(itemName, "(", m_reward.mItemID_Count.ToString(), ")");
			}
			parent.FindChild("LabelItemName").GetComponent<UILabel>().text = Util.NewLine(itemName, '(');
		}

		Transform button = rewardNode.FindChild("Button_Req");
		// The claim button is clickable and green only when NewMng reports a pending daily return.
		// Otherwise its collider is disabled and it turns gray.
		if (NewMng.SELF.CheckNew(NewMng.Type.DailyReturn))
		{
			button.GetComponent<BoxCollider>().enabled = true;
			button.FindChild("Background").GetComponent<UISprite>().spriteName = "Green-L";
		}
		else
		{
			button.GetComponent<BoxCollider>().enabled = false;
			button.FindChild("Background").GetComponent<UISprite>().spriteName = "Gray-L";
		}

		if (emitReward)
		{
			rewardNode.gameObject.SetActive(false);
			rewardNode2.gameObject.SetActive(true);

			rewardNode2.FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2089);
		}
		else
		{
			rewardNode.gameObject.SetActive(true);
			rewardNode2.gameObject.SetActive(false);

			rewardNode.FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6023, VipMng.m_NextDayPay.ToString());

			// Progress is today's amount against today's amount plus what remains. For example,
			// 200 today with 300 remaining shows "200/500" and a slider at 0.4.
			rewardNode.FindChild("PanelSlider/Label").GetComponent<UILabel>().text = "" + VipMng.m_TodayNowCR + "/" + (VipMng.m_TodayNowCR + VipMng.m_NextDayPay);
			rewardNode.FindChild("PanelSlider/Slider").GetComponent<UISlider>().sliderValue = (float)VipMng.m_TodayNowCR / (float)(VipMng.m_TodayNowCR + VipMng.m_NextDayPay);
		}
	}

	ArrayList GetShowList()
	{		
		Dictionary<int, CrystalItem> itemList = CrystalTable.GetInstance().GetItemList();
		ArrayList showList = new ArrayList();

		// Items 7 and 0 to 6 are always listed. Item 8 is added at VIP 6 or higher, or when the
		// MonthCard function is not open, so the list has 8 or 9 entries.
		showList.Add(7);
		if (VipMng.GetInstance().GetVIPLevel() >= 6)
		{
			showList.Add(8);
		}
        else if ( !ChannelMng.SELF.IsOpen(ChannelMng.FUNCTION.MonthCard) )
        {
            showList.Add(8);
        }


        for (int i = 0; i < 7; i++)
		{			
			showList.Add(i);
		}

		return showList;
	}

	public void RefreshCrystalList()
	{
		transform.FindChild("PanelCristal").gameObject.SetActive(true);
		ArrayList showList = GetShowList();
		// Because the list's contents depend only on whether item 8 is included, a matching count
		// means the same item set. In that case existing entries are refreshed instead of rebuilt.
		if (m_MyItemList.Count != showList.Count)
		{
			ClearCrystalList();
			for (int i = 0; i < showList.Count; ++ i)
			{
				GameObject child = NGUITools.AddChild(m_Grid, m_ItemPrefab);

				// Dictionary.Add throws on a repeated key, which GetShowList never produces.
				m_MyItemList.Add((int)showList[i], child);
				child.GetComponent<CrystalItemLabel>().InitControl((int)showList[i]);
			}
			m_Grid.GetComponent<UIGrid>().repositionNow = true;			
		}
		else
		{
			foreach (KeyValuePair<int, GameObject> item in m_MyItemList)
			{
				item.Value.GetComponent<CrystalItemLabel>().Refresh();
			}
		}
	}

	void ClearCrystalList()
	{	
		foreach (KeyValuePair<int, GameObject> item in m_MyItemList)
		{
			NGUITools.Destroy(item.Value);
		}
		m_MyItemList.Clear();
		// Runs after the entries are destroyed and the dictionary is emptied.
		Util.GetInstance().Optimization();
	}
	
	public void OnHidePanel()
	{
		// The caller screen is reopened before the shop is hidden, and the call type is reset to
		// NONE.
		CheckCallType();
		UIMng.SELF.HideShopCrystal();
	}

	public void CheckCallType()
	{
		switch (m_callType)
		{
			case CALL_TYPE.MASTERY:
				UIMng.SELF.ShowMasteryUI();
				break;

			case CALL_TYPE.SHIELD:
				UIMng.SELF.ShowShieldUI();
				break;

		}

		// Reset so that a later opening from elsewhere does not return to this caller.
		m_callType = CALL_TYPE.NONE;
	
	}

	void ShowVip()
	{
		UIMng.SELF.HideShopCrystal();
		UIMng.SELF.ShowPanelVip(PanelVip.CALL_TYPE.NONE);
	}


	void OnGetDailyReward()
	{
		// Claims the current daily reward id and expects the same replies as the request in Awake,
		// so the panel refreshes through the same path.
		CS_GET_DAYPAY pkt = new CS_GET_DAYPAY(VipMng.m_RewardID);
		ConnectMng.GetInstance().SendPacket(pkt, "SC_DAYPAY_UI", "SC_DAYPAY_UI2");
	}

	/// <summary>
	/// Fixed-index handlers for the five daily reward slots. OnClickItemTip ignores any index at or
	/// beyond MAX_REWARDCOUNT.
	/// </summary>
	void OnItemTip0()
	{
		OnClickItemTip(0);
	}
	void OnItemTip1()
	{
		OnClickItemTip(1);
	}
	void OnItemTip2()
	{
		OnClickItemTip(2);
	}
	void OnItemTip3()
	{
		OnClickItemTip(3);
	}
	void OnItemTip4()
	{
		OnClickItemTip(4);
	}
	public void OnClickItemTip(int index)
	{
		if (index >= VipMng.MAX_REWARDCOUNT)
			return;

		VipMng.EventCristalReward item = VipMng.m_EventCristalReward[index];
		UIMng.SELF.ShowItemInfoTip(item.mItemID);
	}

	void OnFirstPayItem0()
	{
		OnFirstPayItemTip(0);
	}
	void OnFirstPayItem1()
	{
		OnFirstPayItemTip(1);
	}
	void OnFirstPayItem2()
	{
		OnFirstPayItemTip(2);
	}
	void OnFirstPayItem3()
	{
		OnFirstPayItemTip(3);
	}
	public void OnFirstPayItemTip(int idx)
	{
		// Indexes beyond the loaded first-purchase reward list are ignored, so a slot without data
		// opens no tip.
		if (idx >= CrystalTable.GetInstance().GetReward().Count)
			return;

		int m_itemID = CrystalTable.GetInstance().GetReward()[idx].mItemID;		
		UIMng.SELF.ShowItemInfoTip(m_itemID);
	}
}
