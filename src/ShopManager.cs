/*
 * Keeps client-side shop state and sends shop requests. ShopData holds the current tab, call type,
 * VIP slot list and the pending hero pull type and count; ShopMng is a lazily created singleton
 * that creates one ShopData on demand. A pull is prepared with SetPullData and then sent by
 * SendPullHero, which picks the currency tag from the stored type. BuyItem and UseItem send
 * packets through ConnectMng, and HandleBuyItem and HandleUseItem apply the server replies to
 * ShopTable, the player and the UI, then publish shop events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;


public class ShopData
{
	public enum HeroPullType
	{
		None,
		Normal,
		Rare,//only 500cr
        Tuto,
    }
	public ShopData()
	{
	}

	/// <summary>
	/// Starts at NONE until a tab is assigned.
	/// </summary>
	private PanelNewShopUI.SELL_TAB m_NowTab = PanelNewShopUI.SELL_TAB.NONE;
	public PanelNewShopUI.SELL_TAB NowUITab
    {
        get {return m_NowTab;}
        set {m_NowTab = value;}
    }

    private PanelNewShopUI.CALL_TYPE m_callCall;
    public PanelNewShopUI.CALL_TYPE CallType
    {
        get { return m_callCall; }
        set { m_callCall = value; }
    }

    private HeroPullType m_PullType = HeroPullType.None;
    public HeroPullType GetPullType()
    {
        return m_PullType;
    }
    public void SetPullType(HeroPullType value)
    {
        m_PullType = value;
    }

    /// <summary>
    /// The setter accepts any list, including null; ClearVipList and ContainsVip check for null
    /// before use.
    /// </summary>
    private List<int> m_VIPList = new List<int>();
    public List<int> VipList
    {
        get { return m_VIPList; }
        set { m_VIPList = value; }
    }

    public void SetPullCount(int value)
    {
        this.m_iPullCount = value;
    }
    public int GetPullCount()
    {
        return this.m_iPullCount;
    }

    /// <summary>
    /// Stays -1 until SetPullCount is called.
    /// </summary>
    private int m_iPullCount = -1;

    public void ClearVipList()
    {
        if (m_VIPList != null)
        {
            m_VIPList.Clear();
        }
    }
}

public class ShopMng
{
    private static ShopMng instance = null;
    private ShopData m_ShopData = null;

    public static ShopMng SELF
    {
        get
        {
            if (instance == null)
            {
                instance = new ShopMng();
            }
            return instance;
        }
    }

    /// <summary>
    /// Created on first read, so callers of this property never get null; every ShopMng helper
    /// below goes through it.
    /// </summary>
    public ShopData ShopData
    {
        get
        {
            if (m_ShopData == null)
            {
                m_ShopData = new ShopData();
            }
            return m_ShopData;
        }
    }

    /// <summary>
    /// Stored apart from ShopData.NowUITab; this code does not keep the two in step.
    /// </summary>
    public PanelNewShopUI.SELL_TAB Tab
    {
        get;
        set;
    }

    /// <summary>
    /// Clears and refills with the elements from VipMng, so VipList stays a separate list and later
    /// changes to VipMng's list do not show here.
    /// </summary>
    public void RefreshVIPSlot()
    {
        ShopData.VipList.Clear();
        List<int> tempList = VipMng.GetInstance().GetBuyItemIndex();
        for (int i = 0; i < tempList.Count; i++)
        {
            ShopData.VipList.Add(tempList[i]);
        }
    }

    public bool ContainsVip(int vipLevel)
    {
        List<int> list = ShopData.VipList;
        if (list != null)
        {
            return list.Contains(vipLevel);           
        }

        return false;

    }

    /// <summary>
    /// SendPullHero reads both the type and the count, so both have to be set before it runs.
    /// </summary>
    public void SetPullData(ShopData.HeroPullType type_, int count)
    {
        SetPullType(type_);
        SetPullCount(count);
    }

    public void SetPullType(ShopData.HeroPullType type_)
    {
        this.ShopData.SetPullType(type_);
    }
    public ShopData.HeroPullType GetPullType()
    {
        return this.ShopData.GetPullType();
    }

    public int GetPullCount()
    {
        return this.ShopData.GetPullCount();
    }
    public void SetPullCount(int count)
    {
        this.ShopData.SetPullCount(count);
    }

    public void SendPullHero()
    {
        // Normal sends currency tag BP and Rare sends CRY with the stored count; None or Tuto only
        // logs and sends nothing. SC_HERO_PICK and SC_PICK_FAIL are given as the reply names.
        if (this.ShopData.GetPullType() == ShopData.HeroPullType.Normal)
        {
            CS_HERO_PICK hero = new CS_HERO_PICK("BP", this.ShopData.GetPullCount(), string.Empty);
            ConnectMng.GetInstance().SendPacket(hero, new string[] { "SC_HERO_PICK", "SC_PICK_FAIL" });
        }
        else if (this.ShopData.GetPullType() == ShopData.HeroPullType.Rare)
        {
            CS_HERO_PICK hero = new CS_HERO_PICK("CRY", this.ShopData.GetPullCount(), string.Empty);
            ConnectMng.GetInstance().SendPacket(hero, new string[] { "SC_HERO_PICK", "SC_PICK_FAIL" });
        }else{
            Util.CustomLog("抽卡类型错误");
        }
    }

    public void BuyItem(int id, int count)
    {
        CS_BUY_ITEM packet = new CS_BUY_ITEM(id, count);
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_BUY_ITEM", "SC_BUY_GEAR" });
    }

    public void HandleBuyItem(Hashtable GPakcet)
    {
        // Missing or non-numeric fields make the parse throw before ShopTable, the player or the
        // event are updated.
        int id = int.Parse(GPakcet["ITEMID"].ToString());
        int count = int.Parse(GPakcet["COUNT"].ToString());
        ShopTable.GetInstance().SetItem(id, int.Parse(GPakcet["TCOUNT"].ToString()), long.Parse(GPakcet["TIME"].ToString()));

        // Only GOLD, FOOD and CR are copied from the reply onto the current player.
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[]{ "GOLD", "FOOD", "CR" });

        EventDispatcher.SELF.Publish("SHOP_BUY_ITEM_BACK", id, count);

        MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1231, new string[]{ShopTable.GetInstance().GetItemName(id), count.ToString()}));
    }

    public void UseItem(int itemId, int count)
    {
        ShopTable.Item item = ShopTable.GetInstance().GetMyItem(itemId);
        UseItem(item, count);
    }

    /// <summary>
    /// Checks locally before sending: a null item or a count above the held count logs an error and
    /// sends nothing; holding 3 and asking for 5 stops here, asking for 3 goes through.
    /// </summary>
    public void UseItem(ShopTable.Item item, int count)
    {
        if (item == null)
        {
            Util.CustomLogError("wu pin bu cunzai");
            return;
        }
        if (item.count < count)
        {
            Util.CustomLogError("wu pin shu liang bu zhu");
            return;
        }
        CS_USE_ITEM packet = new CS_USE_ITEM(item.id, count);
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_USE_ITEM", "SC_RANDOMBOX", "SC_ITEMTOCR", "SC_BUY_GEAR", "SC_USE_ITEM_FAILGOLD", "SC_USE_ITEM_FAILFOOD", "SC_EARNINFO_ITEM" });
    }

    public void HandleUseItem(Hashtable GPakcet)
    {
        int itemid = int.Parse(GPakcet["ITEMID"].ToString());
        int tcount = int.Parse(GPakcet["TCOUNT"].ToString());
        // The time is set to -1L here, whereas HandleBuyItem passes the server's TIME.
        ShopTable.GetInstance().SetItem(itemid, tcount, -1L);
        UIMng.SELF.ItemUseProcess(itemid);
        UIMng.SELF.UpdateInventory(itemid);
        EventDispatcher.SELF.Publish("SHOP_USE_ITEM_BACK");
    }
    /// <summary>
    /// Private, so SELF is the only way to obtain the instance.
    /// </summary>
    private ShopMng()
    {
    }
}
