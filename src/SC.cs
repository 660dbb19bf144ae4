/*
 * Defines one message class per request or reply, each a PacketWorker subclass whose constructor
 * fills the inherited _ht table with a NAME string and its own fields. In every constructor the
 * NAME string matches the class name. Numbers and flags are turned into text with ToString before
 * they are stored, while lists and nested tables are stored as objects. CLEAR_CHAPTER,
 * ATTACKED_NAME and AR are not messages: they are plain records with their own _ht2 table. Some
 * constructors call the inherited addName, addInt and add helpers instead of writing to _ht
 * directly.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SC_LVUP_RBOX : PacketWorker
{
    /// <summary>
    /// Each int is stored as its ToString text, so a level of 3 is stored as "3" under BOXLV.
    /// </summary>
    public SC_LVUP_RBOX(int handle, int num, int lv, int gold, int food)
    {
        _ht.Add("NAME", "SC_LVUP_RBOX");
        _ht.Add("HANDLE", handle.ToString());
        _ht.Add("BOXLV", lv.ToString());
        _ht.Add("GOLD", gold.ToString());
        _ht.Add("FOOD", food.ToString());
    }
}

[System.Serializable]
public class CS_TAKE_RBOX : PacketWorker
{
    /// <summary>
    /// The time goes under TIME as text, beside the same HANDLE key that SC_TAKE_RBOX carries.
    /// </summary>
    public CS_TAKE_RBOX(int handle, int _time)
    {
        _ht.Add("NAME", "CS_TAKE_RBOX");
        _ht.Add("HANDLE", handle.ToString());
        _ht.Add("TIME", _time.ToString());
    }
}

[System.Serializable]
public class SC_TAKE_RBOX : PacketWorker
{
    public SC_TAKE_RBOX(int handle, int remain)
    {
        _ht.Add("NAME", "SC_TAKE_RBOX");
        _ht.Add("HANDLE", handle.ToString());
        _ht.Add("REMAIN", remain.ToString());
    }
}

[System.Serializable]
public class CS_RBOX_INFO : PacketWorker
{
	public CS_RBOX_INFO()
    {
        _ht.Add("NAME", "CS_RBOX_INFO");
    }
}

[System.Serializable]
public class CS_RANDOM_ID : PacketWorker
{
	public CS_RANDOM_ID()
    {
        _ht.Add("NAME", "CS_RANDOM_ID");
    }
}

[System.Serializable]
public class SC_RANDOM_ID : PacketWorker
{
	/// <summary>
	/// Unlike the numeric fields, the name is stored as given under ID and is not converted.
	/// </summary>
	public SC_RANDOM_ID(string _Name)
    {
        _ht.Add("NAME", "SC_RANDOM_ID");
        _ht.Add("ID", _Name);
    }
}

[System.Serializable]
public class SC_NEXT_DAYPAY : PacketWorker
{
    /// <summary>
    /// The three counts become text under PNUM, NOW and NEED; for example 2, 150 and 300 are stored
    /// as "2", "150" and "300".
    /// </summary>
    public SC_NEXT_DAYPAY(int _PacketNum, int _NowCr, int _NeedCr)
    {
        _ht.Add("NAME", "SC_NEXT_DAYPAY");
        _ht.Add("PNUM", _PacketNum.ToString());
        _ht.Add("NOW", _NowCr.ToString());
        _ht.Add("NEED", _NeedCr.ToString());
    }
}

[System.Serializable]
public class SC_TUTOCARD : PacketWorker
{
	/// <summary>
	/// Both lists go in as ArrayList objects rather than text, unlike the scalar fields elsewhere
	/// in this file.
	/// </summary>
	public SC_TUTOCARD(System.Collections.ArrayList hero, System.Collections.ArrayList gear)
    {
        _ht.Add("NAME", "SC_TUTOCARD");
        _ht.Add("HERO", hero);
        _ht.Add("GEAR", gear);
    }
}

[System.Serializable]
public class CS_INFINITE_INFO : PacketWorker
{
	public CS_INFINITE_INFO()
    {
        _ht.Add("NAME", "CS_INFINITE_INFO");
    }
}

[System.Serializable]
public class SC_INFINITE_INFO : PacketWorker
{
    public SC_INFINITE_INFO(int _Count)
    {
        _ht.Add("NAME", "SC_INFINITE_INFO");
        _ht.Add("COUNT", _Count.ToString());        
    }
}

public class CS_PVPRANK_MY : PacketWorker
{
    public CS_PVPRANK_MY()
    {
        _ht.Add("NAME", "CS_PVPRANK_MY");
    }
}

public class CS_PVERANK_MY : PacketWorker
{
    public CS_PVERANK_MY()
    {
        _ht.Add("NAME", "CS_PVERANK_MY");
    }
}

[System.Serializable]
public class SC_AUTO_ROLLING_NOTICE : PacketWorker
{
    /// <summary>
    /// Mixes ints converted to text (TYPE, N1, N2) with strings kept as given (NOTICE, NICK).
    /// </summary>
    public SC_AUTO_ROLLING_NOTICE(int _type, string _notice, string _nick, int _n1, int _n2)
    {
        _ht.Add("NAME", "SC_AUTO_ROLLING_NOTICE");
        _ht.Add("TYPE", _type.ToString());
        _ht.Add("NOTICE", _notice);
        _ht.Add("NICK", _nick);
        _ht.Add("N1", _n1.ToString());
        _ht.Add("N2", _n2.ToString());
    }
}

[System.Serializable]
public class SC_REQ_MAKEFRIEND : PacketWorker
{
    public SC_REQ_MAKEFRIEND() { _ht.Add("NAME", "SC_REQ_MAKEFRIEND"); }
}

[System.Serializable]
public class CS_CLEAR_CHAPTER : PacketWorker
{
    public CS_CLEAR_CHAPTER() { _ht.Add("NAME", "CS_CLEAR_CHAPTER"); }
}

[System.Serializable]
public class CLEAR_CHAPTER
{
    /// <summary>
    /// A Hashtable of its own, separate from PacketWorker's _ht; it holds the chapter under CH as
    /// text and carries no NAME entry.
    /// </summary>
    public Hashtable _ht2 = new Hashtable();
    public CLEAR_CHAPTER(int _Chapter)
    {
        _ht2.Add("CH", _Chapter.ToString());
    }
}

[System.Serializable]
public class SC_CLEAR_CHAPTER : PacketWorker
{
    public SC_CLEAR_CHAPTER(ArrayList _Chapter)
    {
        _ht.Add("NAME", "SC_CLEAR_CHAPTER");
        _ht.Add("CHINFO", _Chapter);
    }
}

[System.Serializable]
public class CS_1ST_ATTACKED_NAME : PacketWorker
{
    public CS_1ST_ATTACKED_NAME() { _ht.Add("NAME", "CS_1ST_ATTACKED_NAME"); }
}

[System.Serializable]
public class ATTACKED_NAME
{
    public Hashtable _ht2 = new Hashtable();
    /// <summary>
    /// In this record the key NAME holds the supplied name, not a message label, because this class
    /// is not a PacketWorker.
    /// </summary>
    public ATTACKED_NAME(string _name)
    {
        _ht2.Add("NAME", _name);
    }
}

[System.Serializable]
public class SC_1ST_ATTACKED_NAME : PacketWorker
{
    /// <summary>
    /// The list goes under HERO; in this table NAME is the message label, not a hero name.
    /// </summary>
    public SC_1ST_ATTACKED_NAME(ArrayList _Name)
    {
        _ht.Add("NAME", "SC_1ST_ATTACKED_NAME");
        _ht.Add("HERO", _Name);
    }
}

[System.Serializable]
public class CS_AR_INFO : PacketWorker
{
    public CS_AR_INFO() { _ht.Add("NAME", "CS_AR_INFO"); }
}

[System.Serializable]
public class AR
{
    public Hashtable _ht2 = new Hashtable();
    /// <summary>
    /// Group, priority and value are kept as text under the one-letter keys G, P and V. CS_AR_GET
    /// reuses G and P, and SC_AR_GET reuses G.
    /// </summary>
    public AR(int _Group, int _Priority, int _Value)
    {
        _ht2.Add("G",_Group.ToString());
        _ht2.Add("P", _Priority.ToString());
        _ht2.Add("V", _Value.ToString());        
    }
}

[System.Serializable]
public class SC_AR_INFO : PacketWorker
{
    public SC_AR_INFO(ArrayList _AR)
    {
        _ht.Add("NAME", "SC_AR_INFO");
        _ht.Add("AR", _AR);
    }
}

[System.Serializable]
public class CS_AR_GET : PacketWorker
{
    /// <summary>
    /// Sends the type as T next to G and P, the same keys that AR uses.
    /// </summary>
    public CS_AR_GET(int _Type, int _Group, int _Priority)
    {
        _ht.Add("NAME", "CS_AR_GET");
        _ht.Add("T", _Type.ToString());
        _ht.Add("G", _Group.ToString());
        _ht.Add("P", _Priority.ToString());
    }
}

[System.Serializable]
public class SC_AR_GET : PacketWorker
{
    /// <summary>
    /// This reply is labelled "SC_AR_GET", so anything routing on NAME can tell it apart from
    /// the request.
    /// </summary>
    public SC_AR_GET(int _Group, bool _BSucc)
    {
        _ht.Add("NAME", "SC_AR_GET");
        _ht.Add("G", _Group.ToString());
        // The bool becomes "True" or "False" through ToString, so a reader must compare against
        // that text and not expect 1 or 0.
        _ht.Add("SUCC", _BSucc.ToString());        
    }
}

[System.Serializable]
public class SC_AR_NEW : PacketWorker
{
    public SC_AR_NEW(int _Type)
    {
        _ht.Add("NAME", "SC_AR_NEW");
        _ht.Add("TYPE", _Type.ToString());
    }
}

[System.Serializable]
public class CS_GET_GIFTBOX_ALL : PacketWorker
{
    public CS_GET_GIFTBOX_ALL()
    {
        _ht.Add("NAME", "CS_GET_GIFTBOX_ALL");
    }
}

[System.Serializable]
public class SC_GET_GIFTBOX_ALL : PacketWorker
{
    public SC_GET_GIFTBOX_ALL()
    {
        _ht.Add("NAME", "SC_GET_GIFTBOX_ALL");
    }
}

[System.Serializable]
public class CS_INVEN_HEROINFOS : PacketWorker
{
	public CS_INVEN_HEROINFOS()
    {
        _ht.Add("NAME", "CS_INVEN_HEROINFOS");
    }
}

[System.Serializable]
public class SC_INVEN_HEROINFOS : PacketWorker
{
    public SC_INVEN_HEROINFOS(ArrayList _listHero, bool _ISFINISH)
    {
        _ht.Add("NAME", "SC_INVEN_HEROINFOS");
        _ht.Add("HEROS", _listHero);
        // COUNT is read from the list as it is when the packet is built, so 12 heroes give "12". A
        // null list throws here when Count is read.
        _ht.Add("COUNT", _listHero.Count.ToString());
        _ht.Add("FINISH", _ISFINISH.ToString());
    }
}

[System.Serializable]
public class CS_INVEN_GEARINFOS : PacketWorker
{
	public CS_INVEN_GEARINFOS()
    {
        _ht.Add("NAME", "CS_INVEN_GEARINFOS");        
    }
}

[System.Serializable]
public class SC_INVEN_GEARINFOS : PacketWorker
{
	/// <summary>
	/// Same shape as the hero reply but with no COUNT entry; the list goes under GINFO.
	/// </summary>
	public SC_INVEN_GEARINFOS(ArrayList s3, bool _ISFINISH)
    {
        _ht.Add("NAME", "SC_INVEN_GEARINFOS");
        _ht.Add("GINFO", s3);
        _ht.Add("FINISH", _ISFINISH.ToString());
    }
}

[System.Serializable]
public class SC_BARRIER_ITEM : PacketWorker
{
    public SC_BARRIER_ITEM(int _sec, int _cry)
    {
        _ht.Add("NAME", "SC_BARRIER_ITEM");
        _ht.Add("SEC", _sec.ToString());
        _ht.Add("CRY", _cry.ToString());
    }
}

public class SC_DAYPAY_NEW : PacketWorker
{
    public SC_DAYPAY_NEW(int _GiftIdx)
    {
        _ht.Add("NAME", "SC_DAYPAY_NEW");
        _ht.Add("PID", _GiftIdx.ToString());
    }
}

[System.Serializable]
public class SC_ADD_CR_ITEM : PacketWorker
{
    public SC_ADD_CR_ITEM(int _CR)
    {
        _ht.Add("NAME", "SC_ADD_CR_ITEM");
        _ht.Add("CR", _CR.ToString());
    }
}

[System.Serializable]
public class SC_ADD_BP_ITEM : PacketWorker
{
    public SC_ADD_BP_ITEM(int _BP)
    {
        _ht.Add("NAME", "SC_ADD_BP_ITEM");
        _ht.Add("BP", _BP.ToString());
    }
}

[System.Serializable]
public class SC_NEWHELLO : PacketWorker
{
    public SC_NEWHELLO()
    {
        _ht.Add("NAME", "SC_NEWHELLO");
    }
}

[System.Serializable]
public class CS_FIRSTDRAW : PacketWorker
{
    public CS_FIRSTDRAW()
    {
        _ht.Add("NAME", "CS_FIRSTDRAW");
    }
}

[System.Serializable]
public class CS_GET_VENTRUE_CHAPTER_REWARD : PacketWorker
{
    public CS_GET_VENTRUE_CHAPTER_REWARD(int chapter, int step)
    {
        addName("CS_GET_VENTRUE_CHAPTER_REWARD");
        addInt("CHAPTER", chapter);
        addInt("STEP", step);
    }
}

[System.Serializable]
public class CS_SUPER_VENTURE_INFO : PacketWorker
{
	public CS_SUPER_VENTURE_INFO()
    {
        _ht.Add("NAME", "CS_SUPER_VENTURE_INFO");
    }
}

[System.Serializable]
public class CS_STARTSUPERVENTURE : PacketWorker
{
    /// <summary>
    /// The id goes under NID, not ID. CS_FINISHSUPERVENTURE reuses NID and RACE, so the start and
    /// finish packets use the same keys for those two values.
    /// </summary>
    public CS_STARTSUPERVENTURE(int id, int race, int mode)
    {
        _ht.Add("NAME", "CS_STARTSUPERVENTURE");
        _ht.Add("NID", id.ToString());
        _ht.Add("RACE", race.ToString());
        _ht.Add("MODE", mode.ToString());
    }
}


[System.Serializable]
public class CS_FINISHSUPERVENTURE : PacketWorker
{
    /// <summary>
    /// s1 is stored under NID and s2 under bSucc, the only mixed-case key in this table. MONSTERS,
    /// CARD and LOG keep their list and table objects, while the ints and the bool are converted to
    /// text.
    /// </summary>
    public CS_FINISHSUPERVENTURE(
        int s1, int race, bool s2, int _mode,
        ArrayList _Monster, ArrayList _CardId, 
        int _KillCount, int _BossKill, int _vUid, Hashtable log)
    {
        _ht.Add("NAME", "CS_FINISHSUPERVENTURE");
        _ht.Add("NID", s1.ToString());
        _ht.Add("RACE", race.ToString());
        _ht.Add("bSucc", s2.ToString());
        _ht.Add("MODE", _mode.ToString());
        _ht.Add("MONSTERS", _Monster);
        _ht.Add("CARD", _CardId);
        _ht.Add("KC", _KillCount.ToString());
        _ht.Add("BKC", _BossKill.ToString());
        _ht.Add("UID", _vUid.ToString());
        _ht.Add("LOG", log);
    }
}

[System.Serializable]
public class CS_INVADE_PVE_LIST : PacketWorker
{
    public CS_INVADE_PVE_LIST()
    {
        addName("CS_INVADE_PVE_LIST");
    }
}

public class CS_INVADE_PVE_START : PacketWorker
{
    public CS_INVADE_PVE_START(int pveId, int friendId, int friendHero)
    {
        addName("CS_INVADE_PVE_START");
        addInt("ID", pveId);
        addInt("FKEY", friendId);
        addInt("FHERO", friendHero);
    }
}

public class CS_INVADE_PVE_RESULT : PacketWorker
{
    /// <summary>
    /// The floor count is stored under the plural key FLOORS. LOG is added directly to _ht as a
    /// table, beside the two values that go through addInt.
    /// </summary>
    public CS_INVADE_PVE_RESULT(int pveId, int floor, Hashtable log)
    {
        addName("CS_INVADE_PVE_RESULT");
        addInt("ID", pveId);
        addInt("FLOORS", floor);
        _ht.Add("LOG", log);
    }
}

[System.Serializable]
public class CS_DAILY_ACTIVE_INFO : PacketWorker
{
    public CS_DAILY_ACTIVE_INFO()
    {
        _ht.Add("NAME", "CS_DAILY_ACTIVE_INFO");
    }
}

[System.Serializable]
public class CS_DAILY_ACTIVE_REWARD : PacketWorker
{
    /// <summary>
    /// Writes NAME directly but passes the reward id through addInt, under the mixed-case key
    /// RewardID.
    /// </summary>
    public CS_DAILY_ACTIVE_REWARD(int rwid)
    {
        _ht.Add("NAME", "CS_DAILY_ACTIVE_REWARD");
        addInt("RewardID", rwid);
    }
}

[System.Serializable]
public class CS_MOBILITY_TIME : PacketWorker
{
    public CS_MOBILITY_TIME()
    {
        _ht.Add("NAME", "CS_MOBILITY_TIME");
    }
}

[System.Serializable]
public class CS_GIFT_CODE : PacketWorker
{
    /// <summary>
    /// CHANNEL is read from PlatformMng when the packet is built, so the packet records whatever
    /// channel is current at that moment.
    /// </summary>
    public CS_GIFT_CODE(string codeStr)
    {
        _ht.Add("NAME", "CS_GIFT_CODE");
        _ht.Add("CODE", codeStr);
        _ht.Add("CHANNEL", PlatformMng.GetChannel());
    }
}
[System.Serializable]
public class CS_GET_ORDER_ID : PacketWorker
{
    /// <summary>
    /// Reads ServerMng.SELF.SelectedServer and PlayerData.CURRENTPLAYER.SauthUser while building,
    /// so a server must be selected and a player set first; if any link in those chains is null,
    /// the constructor throws.
    /// </summary>
    public CS_GET_ORDER_ID(string goodsId)
    {
        addName("CS_GET_ORDER_ID");

        add("SERVERID", ServerMng.SELF.SelectedServer.groupId.ToString());
		add("LOGINUID", PlayerData.CURRENTPLAYER.SauthUser.loginUid);

        // App Store builds always report "ios"; every other build asks DeviceInfo for the OS name.
        if (PlatformMng.IsAppStore())
        {
            add("OS", "ios");
        }
        else
        {
				add("OS", DeviceInfo.GetOSName());
        }

		add("CHANNEL", PlatformMng.GetChannel());
		add("APP_CHANNEL", PlatformMng.GetAppChannel());

        add("GOODSID", goodsId);
    }
}


[System.Serializable]
public class CS_GET_ORDER_INFO : PacketWorker
{
    /// <summary>
    /// Copies the goods id, both order ids and the receipt from payInfo. It then adds the same
    /// server, login and channel values as CS_GET_ORDER_ID, plus the device id, user name,
    /// SdkSession token and platform name, so it needs the same non-null server and player state.
    /// </summary>
    public CS_GET_ORDER_INFO(PaymentMng.PaymentInfo payInfo)
    {
        addName("CS_GET_ORDER_INFO");
        add("GOODSID", payInfo.item.itemID);
        add("ORDERID", payInfo.orderId);
        add("APPORDERID", payInfo.appOrderId);
        add("SERVERID", ServerMng.SELF.SelectedServer.groupId.ToString());

		add("DEVICEID", DeviceInfo.GetUDID());
			
        add("RECEIPT", payInfo.repecipt);

        add("USERNAME", PlayerData.CURRENTPLAYER.SauthUser.userName);
        add("LOGINUID", PlayerData.CURRENTPLAYER.SauthUser.loginUid);

        add("TOKEN", PlayerData.CURRENTPLAYER.SdkSession);

        add("PLATFORM", PlatformMng.GetPlatformName());
		add("CHANNEL", PlatformMng.GetChannel());
		add("APP_CHANNEL", PlatformMng.GetAppChannel());
    }
}


[System.Serializable]
public class CS_SDK_WEB : PacketWorker
{
	/// <summary>
	/// The enum is cast to its underlying int, so TYPE carries the member's number; renumbering
	/// SDKType members changes what is sent.
	/// </summary>
	public CS_SDK_WEB(SDKPlusMng.SDKType iType)
	{
		addName("CS_SDK_WEB");
		addInt("TYPE", (int)iType);
	}
}

[System.Serializable]
public class CS_SYNC_MONTH_CARD : PacketWorker
{
    public CS_SYNC_MONTH_CARD()
    {
        addName("CS_SYNC_MONTH_CARD");
    }
}

[System.Serializable]
public class CS_GET_MONTH_CARD : PacketWorker
{
    public CS_GET_MONTH_CARD(string itemID)
    {
        addName("CS_GET_MONTH_CARD");
        add("ITEMID", itemID);
    }
}

[System.Serializable]
public class CS_REQUEST_SPEND_RETURN : PacketWorker
{
    public CS_REQUEST_SPEND_RETURN()
    {
        addName("CS_REQUEST_SPEND_RETURN");
    }
}

[System.Serializable]
public class CS_GET_SPEND_RETURN_GIFT : PacketWorker
{
    public CS_GET_SPEND_RETURN_GIFT(int spend)
    {
        addName("CS_GET_SPEND_RETURN_GIFT");
        addInt("SPEND", spend);
    }
}

[System.Serializable]
public class CS_REQUEST_SPEND_GACHA : PacketWorker
{
    public CS_REQUEST_SPEND_GACHA()
    {
        addName("CS_REQUEST_SPEND_GACHA");
    }
}

[System.Serializable]
public class CS_SPEND_GACHA : PacketWorker
{
    /// <summary>
    /// The key is Type in this mixed case, which differs from the TYPE key that other packets use.
    /// </summary>
    public CS_SPEND_GACHA(int type)
    {
        addName("CS_SPEND_GACHA");
        addInt("Type", type);
    }
}

[System.Serializable]
public class CS_REQUEST_TIMER_DISCOUNT : PacketWorker
{
    public CS_REQUEST_TIMER_DISCOUNT()
    {
        addName("CS_REQUEST_TIMER_DISCOUNT");
    }
}
