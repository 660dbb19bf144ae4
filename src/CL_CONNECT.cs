/*
 * Builds named message tables: each class does all its work in its constructor, filling a
 * Hashtable with entries that almost always begin with a NAME entry equal to the class name. Most
 * values pass through ToString, so bools arrive as "True" or "False" and ints as digits, while
 * some entries hold an ArrayList itself. PacketWorker subclasses write to the inherited _ht or
 * call add, and FLOORINFO, CARD, VIPITEM, REVENGE_INFO and GEARINFO keep their own _ht2 table with
 * no NAME. Hashtable keys are case-sensitive, so "GearPos" and "GEARPOS" are different fields and
 * every reader must use the exact spelling.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CL_CONNECT : PacketWorker
{
	/// <summary>
	/// Reads the last saved login id from PlayerPrefs. GetString returns an empty string for a key
	/// that was never set, and the null check also maps null to empty, so LOGINUID is always a
	/// string. NOTICE is always true.ToString(), which is "True".
	/// </summary>
	public CL_CONNECT()
	{
		_ht.Add("NAME", "CL_CONNECT");

		_ht.Add("NOTICE", true.ToString());
		_ht.Add("CHANNEL", PlatformMng.GetChannel());
		
		string temp;
		temp = PlayerPrefs.GetString("__last_loginid");
		if (temp == null)
			temp = string.Empty;
		_ht.Add("LOGINUID", temp);
	}
}

public class CL_CONNECT2 : PacketWorker
{
	/// <summary>
	/// NAME goes in through _ht.Add, but the other two fields go through the inherited add helper.
	/// RESVER is always an empty string.
	/// </summary>
	public CL_CONNECT2()
	{
		_ht.Add("NAME", "CL_CONNECT2");
		
		add("APPVER", PlatformMng.GetAppVersion());
		add("RESVER", string.Empty);
	}
}


[Serializable]
public class CL_VER_CH : PacketWorker
{
	/// <summary>
	/// Reads from three singletons when the object is made. The channel names come from
	/// PlatformMng, VER comes from GameMng's m_Ver field, and RES is BundleManager's resource
	/// version turned into text.
	/// </summary>
	public CL_VER_CH()
	{
		_ht.Add("NAME", "CL_VER_CH");
        _ht.Add("CHANNEL", PlatformMng.GetChannel());
		_ht.Add("APPCHANNEL", PlatformMng.GetAppChannel());
		_ht.Add("VER", GameMng.GetInstance().m_Ver);
		_ht.Add("RES", BundleManager.GetInstance().GetResourceVersion().ToString());
	}
}

[Serializable]
public class CL_LOGIN : PacketWorker
{
	/// <summary>
	/// Stores the three arguments unchanged under ID, PASS and VER with no check. Hashtable accepts
	/// null values, so a null argument is stored as null.
	/// </summary>
	public CL_LOGIN(string s1, string s2, string _ver)
	{
		_ht.Add("NAME", "CL_LOGIN");
		_ht.Add("ID", s1);
		_ht.Add("PASS", s2);
		_ht.Add("VER", _ver);
	}
}

[Serializable]
public class CL_BridaFen_LOGIN : PacketWorker
{
	/// <summary>
	/// Same shape as CL_LOGIN, but the first argument goes to NICK and the second to USERID.
	/// </summary>
	public CL_BridaFen_LOGIN(string s1, string s2, string _ver)
	{
		_ht.Add("NAME", "CL_BridaFen_LOGIN");
		_ht.Add("NICK", s1);
		_ht.Add("USERID", s2);
		_ht.Add("VER", _ver);
	}
}

[Serializable]
public class LC_VER_CH : PacketWorker
{
	public LC_VER_CH(string _ver, bool _bSucc)
	{
		_ht.Add("NAME", "LC_VER_CH");
		_ht.Add("VER", _ver);
		_ht.Add("SUCC", _bSucc.ToString());
	}
}

[Serializable]
public class CL_RESOURCE_VER : PacketWorker
{
	public CL_RESOURCE_VER(int _ver)
	{
		_ht.Add("NAME", "CL_RESOURCE_VER");
		_ht.Add("VER", _ver.ToString());
	}
}

[Serializable]
public class LC_RESOURCE_VER : PacketWorker
{
	/// <summary>
	/// The file name argument is stored under the key FAILNAME. RVER is the int as text, so _rVer
	/// 12 gives "12".
	/// </summary>
	public LC_RESOURCE_VER(bool _b_update, string _url, string _fileName, int _rVer)
	{
		_ht.Add("NAME", "LC_RESOURCE_VER");
		_ht.Add("UPDATE", _b_update.ToString());
		_ht.Add("URL", _url);
		_ht.Add("FAILNAME", _fileName);
		_ht.Add("RVER", _rVer.ToString());
	}
}

[Serializable]
public class CL_MAKE_ID : PacketWorker
{
	/// <summary>
	/// Collects device identity: NUM from the phone number, OS from Unity's
	/// SystemInfo.operatingSystem, DEVICE from the UDID and COM from Purchase.PS_TYPE. Each
	/// CustomLog line prints only whether the value is null (True or False), not the value itself,
	/// and a null value is stored without complaint. The phone number and UDID are fetched a second
	/// time for the log. COM holds PS_TYPE's ToString text, while its log line shows the value cast
	/// to int.
	/// </summary>
	public CL_MAKE_ID(string _NICK)
	{
		_ht.Add("NAME", "CL_MAKE_ID");
		_ht.Add("NICK", _NICK);

		Util.CustomLog("CL_MAKE_ID>  _NICK:" + (_NICK==null));
		_ht.Add("NUM", DeviceInfo.GetPhoneNumber());
		Util.CustomLog("CL_MAKE_ID>  NUM:" + (DeviceInfo.GetPhoneNumber()==null));
		_ht.Add("OS", SystemInfo.operatingSystem);
		Util.CustomLog("CL_MAKE_ID>  OS:" + (SystemInfo.operatingSystem == null));
        _ht.Add("DEVICE", DeviceInfo.GetUDID());
		Util.CustomLog("CL_MAKE_ID>  DEVICE:" + (DeviceInfo.GetUDID()==null));
        _ht.Add("COM", Purchase.PS_TYPE.ToString());
        Util.CustomLog("CL_MAKE_ID>  COM:" + (int)Purchase.PS_TYPE);
	}

}

[Serializable]
public class LC_MAKE_ID : PacketWorker
{
	public LC_MAKE_ID(string _NICK, string _ID)
	{
		_ht.Add("NAME", "LC_MAKE_ID");
		_ht.Add("NICK", _NICK);
		_ht.Add("ID", _ID);
	}
}

[Serializable]
public class LC_LOGIN : PacketWorker
{
	/// <summary>
	/// An exception thrown while filling the table is caught, and only its Data collection is
	/// written to the console. The constructor therefore never throws, and any entries added before
	/// the failure stay in the table. The version goes under "Ver", not "VER".
	/// </summary>
	public LC_LOGIN(bool bsucc, string _ver, string _ip, int _port, int _key )
	{
		try
		{
			_ht.Add("NAME", "LC_LOGIN");
			_ht.Add("SUCC", bsucc.ToString());
			_ht.Add("Ver", _ver);
			
			_ht.Add("IP", _ip);
			_ht.Add("PORT", _port.ToString());
			_ht.Add("KEY", _key.ToString());
		}
		catch(Exception e)
		{
			Console.WriteLine(e.Data);
		}
	}

}

[Serializable]
public class CS_LOGIN : PacketWorker
{
	/// <summary>
	/// KEY and MARKET are ints turned into text, and the other seven arguments are stored as given.
	/// IOS is the literal lower-case "false", not the "False" that bool.ToString() gives elsewhere
	/// in this file, so a case-sensitive reader must expect both forms.
	/// </summary>
	public CS_LOGIN(int _Key, string _pNum, string _pModel, int _market, string _com, string _cVer, string _cType, string _OS, string _device )
	{
		_ht.Add("NAME", "CS_LOGIN");
		_ht.Add("KEY", _Key.ToString());
		_ht.Add("NUM", _pNum);
		_ht.Add("MODEL", _pModel);
		_ht.Add("MARKET", _market.ToString());
		_ht.Add("COM", _com);
		
		_ht.Add("VER", _cVer);
		_ht.Add("TYPE", _cType);
		_ht.Add("OS",_OS);
		_ht.Add("DEVICE",_device);
		_ht.Add("IOS", "false");
	}
}

[Serializable]
public class CS_RELOGIN : PacketWorker
{
	/// <summary>
	/// Only the key is an argument; the versions and channel are read at construction. These keys
	/// are mixed case (AppVer, ResVer, Channel), while CL_VER_CH uses CHANNEL, so each lookup needs
	/// its exact spelling.
	/// </summary>
	public CS_RELOGIN( int _Key)
	{
		_ht.Add("NAME", "CS_RELOGIN");
		_ht.Add("KEY", _Key.ToString());
		_ht.Add("AppVer", PlatformMng.GetAppVersion());
		_ht.Add("ResVer", BundleManager.GetInstance().GetResourceVersion().ToString());
		_ht.Add("Channel", PlatformMng.GetChannel());
	}
}

[Serializable]
public class LC_CONNECT : PacketWorker
{
	public LC_CONNECT( string _ver )
	{
		_ht.Add("NAME", "LC_CONNECT");
		_ht.Add("VER", _ver);
	}
}

[Serializable]
public class CL_CLOSE : PacketWorker
{
	public CL_CLOSE()
	{
		_ht.Add("NAME", "CL_CLOSE");
	}
}

//=====================================
//			테스트
//=====================================
[Serializable]
public class MSGPACKET : PacketWorker
{
	public MSGPACKET(string s1, string s2)
	{
		_ht.Add("NAME", "MSGPACKET");
		_ht.Add("sType", s1);
		_ht.Add("Msg", s2);
	}
}

[Serializable]
public class LOGIN : PacketWorker
{
	/// <summary>
	/// Like CL_LOGIN without VER: the two strings go to ID and PASS unchanged.
	/// </summary>
	public LOGIN(string s1, string s2)
	{
		_ht.Add("NAME", "LOGIN");
		_ht.Add("ID", s1);
		_ht.Add("PASS", s2);
	}
}

//=====================================
//			플레이어 정보 
//=====================================
[Serializable]
public class SC_PLAYERINFO : PacketWorker
{
	/// <summary>
	/// Maps a long positional list onto keys, so callers must keep the argument order exact. s1 is
	/// KEY, s2 LV, s3 EXP, s4 Floor, s5 CR, s6 Gold and s7 Food. s8 to s11 are Stamina, MaxStamina,
	/// ActingPower and MaxActingPower. There is no s12; _nTutorial takes its place. s13 to s22 fill
	/// the G-prefixed counters, with BP and RP at s19 and s20. _maxgold and _maxfood come late in
	/// the list but are added beside Gold and Food. Hashtable keeps no order, so the order of the
	/// Add calls does not matter to a reader.
	/// </summary>
	public SC_PLAYERINFO(string name, int s1, int s2, int s3, int s4, int s5, int s6, int s7, int s8, int s9, int s10, int s11,int _nTutorial, int s13, int s14, int s15, int s16, int s17, int s18, int s19, int s20, int s21, int s22,int _GearBag, int _maxgold, int _maxfood, bool _peace, int _lasttime)
	{
		_ht.Add("NAME", "SC_PLAYERINFO");
		_ht.Add("NICK", name);
		_ht.Add("KEY", s1.ToString());
		_ht.Add("LV", s2.ToString());
		_ht.Add("EXP", s3.ToString());
		_ht.Add("Floor", s4.ToString());
		_ht.Add("CR", s5.ToString());
		_ht.Add("Gold", s6.ToString());
		_ht.Add("Food", s7.ToString());
		_ht.Add("MAXGOLD", _maxgold.ToString());
		_ht.Add("MAXFOOD",_maxfood.ToString());
		
		_ht.Add("Stamina", s8.ToString());
		_ht.Add("MaxStamina", s9.ToString());
		_ht.Add("ActingPower", s10.ToString());
		_ht.Add("MaxActingPower", s11.ToString());
		_ht.Add("TUTORIAL", _nTutorial.ToString());
		
		_ht.Add("GOnce", s13.ToString());
		_ht.Add("GOnceSucc", s14.ToString());
		_ht.Add("GRepeat", s15.ToString());
		_ht.Add("GRepeatSucc", s16.ToString());
		_ht.Add("GAttack", s17.ToString());
		_ht.Add("GAttackSucc", s18.ToString());
		_ht.Add("BP", s19.ToString());
		_ht.Add("RP", s20.ToString());
		_ht.Add("GDefend", s21.ToString());
		_ht.Add("GDefendSucc", s22.ToString());

		_ht.Add("GEARBAG", _GearBag.ToString());
		_ht.Add("PEACE", _peace.ToString());
		_ht.Add("LASTATTACKTIME", _lasttime.ToString());
	}
}



//=====================================
//			경험치 
//=====================================
[Serializable]
public class SC_UPDATEEXP : PacketWorker
{
	public SC_UPDATEEXP( int s1 )
	{
		_ht.Add("NAME", "SC_UPDATEEXP");
		_ht.Add("NExp", s1.ToString());
	}
}

//=====================================
//			레벨업
//=====================================
[Serializable]
public class SC_LEVELUP : PacketWorker
{
	/// <summary>
	/// _MaxAttribute is stored under the short key MAtt.
	/// </summary>
	public SC_LEVELUP( int s1, int s2, int s3, int _Stamina, int _MaxAttribute)
	{
		_ht.Add("NAME", "SC_LEVELUP");
		_ht.Add("LV", s1.ToString());
		_ht.Add("NExp", s2.ToString());
		_ht.Add("ActingPower", s3.ToString());
		_ht.Add("Stamina", _Stamina.ToString());
		_ht.Add("MAtt", _MaxAttribute.ToString());
	}
}
//=====================================
//			층 조합 시작 
//=====================================
[Serializable]
public class CS_MAKEFLOOR : PacketWorker
{
	public CS_MAKEFLOOR(int s1, bool _ISCR)
	{
		_ht.Add("NAME", "CS_MAKEFLOOR");
		_ht.Add("Floor", s1.ToString());
		_ht.Add("ISCR", _ISCR.ToString());
	}
}

//=====================================
//			층 조합 완료
//=====================================
[Serializable]
public class SC_MAKEDONEFLOOR : PacketWorker
{
	/// <summary>
	/// s3 becomes bAble and _Cost becomes COST. ISCR uses the same key as CS_MAKEFLOOR.
	/// </summary>
	public SC_MAKEDONEFLOOR(int s1, int s2, int _CR, bool s3, int _Cost, bool _ISCR)
	{
		_ht.Add("NAME", "SC_MAKEDONEFLOOR");
		_ht.Add("Floor", s1.ToString());
		_ht.Add("Gold", s2.ToString());
		_ht.Add("CR", _CR.ToString());
		_ht.Add("bAble", s3.ToString());
		_ht.Add("COST", _Cost.ToString());
		_ht.Add("ISCR", _ISCR.ToString());

	}
}

//=====================================
//			플레이어 정보요청
//=====================================
[Serializable]
public class CS_REQUESTPLAYERINFO : PacketWorker
{
	/// <summary>
	/// This class and the next two carry only a NAME entry, so the packet kind is the whole
	/// message.
	/// </summary>
	public CS_REQUESTPLAYERINFO()
	{
		_ht.Add("NAME", "CS_REQUESTPLAYERINFO");
	}
}

[Serializable]
public class CS_REQUESTFLOORINFO : PacketWorker
{
	public CS_REQUESTFLOORINFO()
	{
		_ht.Add("NAME", "CS_REQUESTFLOORINFO");
	}
}

[Serializable]
public class CS_LOADINGDONE : PacketWorker
{
	public CS_LOADINGDONE()
	{
		_ht.Add("NAME", "CS_LOADINGDONE");
	}
}

//=====================================
//			플레이어 층 정보
//=====================================
[Serializable]
public class SC_FLOORINFOS : PacketWorker
{
	/// <summary>
	/// COUNT is read from listFloor.Count at construction, while the FLOORINFO entry holds the list
	/// itself. Items added to the list later therefore appear in the table but not in COUNT. A null
	/// list throws NullReferenceException.
	/// </summary>
	public SC_FLOORINFOS(ArrayList listFloor, int s1)
	{
		_ht.Add("NAME", "SC_FLOORINFOS");
		_ht.Add("COUNT", listFloor.Count.ToString());
		_ht.Add("GEARCOUNT", s1.ToString());
		_ht.Add("FLOORINFO", listFloor);
	}
}

[Serializable]
public class FLOORINFO
{
	/// <summary>
	/// Not a PacketWorker: a plain holder whose public _ht2 table gets Floor and IDX. IDX is a
	/// float, so its text follows the current culture; 2.5 becomes "2,5" under a culture that uses
	/// a comma.
	/// </summary>
	public Hashtable _ht2 = new Hashtable();
	public FLOORINFO(int s1, float _IDX)
	{
		_ht2.Add("Floor", s1.ToString());
		_ht2.Add("IDX", _IDX.ToString());
	}
}

//=====================================
//			수익 정보
//=====================================
[Serializable]
public class SC_EARNINFO : PacketWorker
{
	public SC_EARNINFO(int s1, int s2, byte id)
	{
		_ht.Add("NAME", "SC_EARNINFO");
		_ht.Add("Gold", s1.ToString());
		_ht.Add("Food", s2.ToString());
	}

}

[Serializable]
public class SC_EARNINFO_ITEM : PacketWorker
{
	public SC_EARNINFO_ITEM(int s1, int s2, byte id)
	{
		_ht.Add("NAME", "SC_EARNINFO");
		_ht.Add("Gold", s1.ToString());
		_ht.Add("Food", s2.ToString());
	}
}
//=====================================
//			 모험 시작
//=====================================
[Serializable]
public class CS_STARTVENTURE : PacketWorker
{
	public CS_STARTVENTURE(int s1, int _mode, bool isVipStart)
	{
		_ht.Add("NAME", "CS_STARTVENTURE");
		_ht.Add("NID", s1.ToString());
		_ht.Add("MODE", _mode.ToString());
		_ht.Add("VipStart", isVipStart.ToString());
	}
}

[System.Serializable]
public class CARD
{
	public Hashtable _ht2 = new Hashtable();
    public CARD(int mID)
	{
        _ht2.Add("ID", mID.ToString());
	}
}

[Serializable]
public class SC_STARTVENTURE : PacketWorker
{
	/// <summary>
	/// Argument order differs from key order: s1 goes to ActingPower and s2 to bAble, and _Nid
	/// fills NID although it is passed near the end. KEY is a long. REASON calls ToString on the
	/// string argument, so a null _reason throws NullReferenceException. HC and GC hold the lists
	/// themselves.
	/// </summary>
	public SC_STARTVENTURE(int s1, bool s2,int _mode, long _Key, string _reason, ArrayList _HCardId, ArrayList _GCardId, int _Nid, int _vUid)
	{
		_ht.Add("NAME", "SC_STARTVENTURE");
		_ht.Add("ActingPower", s1.ToString());
		_ht.Add("bAble", s2.ToString());
		_ht.Add("NID", _Nid.ToString());
		_ht.Add("MODE", _mode.ToString());
		_ht.Add("KEY", _Key.ToString());
		_ht.Add("REASON", _reason.ToString());
		_ht.Add("HC", _HCardId); //sending card id
		_ht.Add("GC", _GCardId); 
		_ht.Add("UID", _vUid.ToString());
	}
}

//=====================================
//			 모험 끝
//=====================================
[Serializable]
public class SC_FINISHVENTURE : PacketWorker
{
	/// <summary>
	/// s1 to s6 map to Gold, Food, EXP, bSucc, ID and LVUP. Among the named arguments, _EXPTOTAL is
	/// stored as TEXP, and the monster gold and food are stored as MGOLD and MFOOD.
	/// </summary>
	public SC_FINISHVENTURE(int s1, int s2, int s3, bool s4, int s5, bool s6, int _bp, int _item1, int _item2, int _mode, int _EXPTOTAL, int _MonsterGold, int _MonsterFood)
	{
		_ht.Add("NAME", "SC_FINISHVENTURE");
		_ht.Add("Gold", s1.ToString());
		_ht.Add("Food", s2.ToString());
		_ht.Add("EXP", s3.ToString());
		_ht.Add("bSucc", s4.ToString());
		_ht.Add("ID", s5.ToString());
		_ht.Add("LVUP", s6.ToString());
		_ht.Add("BP", _bp.ToString());
		_ht.Add("ITEM1", _item1.ToString());
		_ht.Add("ITEM2", _item2.ToString());
		_ht.Add("MODE", _mode.ToString());
		_ht.Add("TEXP", _EXPTOTAL.ToString());
		_ht.Add("MGOLD", _MonsterGold.ToString());
		_ht.Add("MFOOD", _MonsterFood.ToString());
	}
}

//=====================================
//			  층 보물
//=====================================
[Serializable]
public class CS_FLOOR_GEARINFOS : PacketWorker
{
	public CS_FLOOR_GEARINFOS()
	{
		_ht.Add("NAME", "CS_FLOOR_GEARINFOS");
	}
}

//=====================================
//				VIP
//=====================================
[Serializable]
public class CS_VIPINFO : PacketWorker
{
	public CS_VIPINFO()
	{
		_ht.Add("NAME", "CS_VIPINFO");
	}
}

[System.Serializable]
public class VIPITEM
{
	public Hashtable _ht2 = new Hashtable();
    public VIPITEM(int mItem)
	{
        _ht2.Add("VITEM", mItem.ToString());	
	}
}

[Serializable]
public class SC_VIPINFO : PacketWorker
{
	/// <summary>
	/// VITEM holds the list argument itself, the same key name VIPITEM uses for its single value.
	/// ST and AC are the two maximums as text.
	/// </summary>
	public SC_VIPINFO(int _totalbuy, int _vipLv, ArrayList listBuyItem_VipLv, int _Maxstamina, int _MaxActing)
	{
		_ht.Add("NAME", "SC_VIPINFO");
		_ht.Add("TOTAL", _totalbuy.ToString());
		_ht.Add("VLV", _vipLv.ToString());
		_ht.Add("VITEM", listBuyItem_VipLv);
		_ht.Add("ST", _Maxstamina.ToString());
		_ht.Add("AC", _MaxActing.ToString());
	}
}
//=====================================
//				복수
//=====================================
[Serializable]
class REVENGE_INFO
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// The class has no access modifier, so it is internal. _name.ToString() throws on a null name.
	/// _rp goes to DRP, and aRP, though passed near the end, is added next to it as ARP. TIME is a
	/// long.
	/// </summary>
	public REVENGE_INFO(string _name, int _REVENGEkey, int _key, int _lv, long _time, int _gold, int _food, int _rp, bool _bsucc, int _Agold, int _Afood, int _HUR, int _UR, int _HSR, int _SR, int _R, int _N, int _nRevenge, int aRP, int _VipLv)
	{
		_ht2.Add("NAME",_name.ToString());
		_ht2.Add("RKEY", _REVENGEkey.ToString());
		_ht2.Add("KEY", _key.ToString());
		_ht2.Add("LV", _lv.ToString());
		_ht2.Add("TIME", _time.ToString());
		_ht2.Add("GOLD", _gold.ToString());
		_ht2.Add("FOOD", _food.ToString());
		_ht2.Add("DRP", _rp.ToString());
		_ht2.Add("ARP", aRP.ToString());
		_ht2.Add("SUCC", _bsucc.ToString());
		_ht2.Add("AGOLD", _Agold.ToString());
		_ht2.Add("AFOOD", _Afood.ToString());
		_ht2.Add("HUR", _HUR.ToString());
		_ht2.Add("UR", _UR.ToString());
		_ht2.Add("HSR", _HSR.ToString());
		_ht2.Add("SR", _SR.ToString());
		_ht2.Add("R", _R.ToString());
		_ht2.Add("N", _N.ToString());
		_ht2.Add("REVENGE", _nRevenge.ToString());
		_ht2.Add("VIP", _VipLv.ToString());
	}
}

[Serializable]
public class SC_REVENGE : PacketWorker
{
    /// <summary>
    /// RINFO holds the list itself. No count is stored, unlike SC_FLOORINFOS.
    /// </summary>
    public SC_REVENGE(ArrayList s1)
	{
		_ht.Add("NAME", "SC_REVENGE");
		_ht.Add("RINFO", s1);
	}
}

[Serializable]
public class CS_REVENGE : PacketWorker
{
	public CS_REVENGE()
	{
		_ht.Add("NAME", "CS_REVENGE");
	}
}

[Serializable]
public class CS_GO_REVENGE : PacketWorker
{
    public CS_GO_REVENGE(int _REVENGEkey, int _key)
	{
		_ht.Add("NAME", "CS_GO_REVENGE");
		_ht.Add("RKEY", _REVENGEkey.ToString());
		_ht.Add("KEY", _key.ToString());
	}
}

[Serializable]
public class SC_GO_REVENGE : PacketWorker
{
  
    public SC_GO_REVENGE(int _key)
	{
		_ht.Add("NAME", "SC_GO_REVENGE");
		_ht.Add("KEY", _key.ToString());
	}
}



//=====================================
//				보물
//=====================================
[Serializable]
public class SC_GEARINFOS : PacketWorker
{
	/// <summary>
	/// GINFO holds the list itself. COUNT comes from the separate total argument, not from
	/// s3.Count, so the two can differ.
	/// </summary>
	public SC_GEARINFOS(ArrayList s3, int total)
	{
		_ht.Add("NAME", "SC_GEARINFOS");
		_ht.Add("GINFO", s3);
		_ht.Add("COUNT", total.ToString());
	}
}

[Serializable]
public class GEARINFO
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// The arguments come as handle, id, lv, enchant, but the keys are added in another order; only
	/// the key names matter to a Hashtable. GEARPOS is a float written with the current culture's
	/// decimal separator, and MAKETIME is a long.
	/// </summary>
	public GEARINFO(int handle, int id, int lv, int enchant, int exp, int nextexp, int floor, float pos, long makeTime)
	{
		_ht2.Add("GEARID", id.ToString());
		_ht2.Add("GEARHANDLE", handle.ToString());
		_ht2.Add("GEARLV", lv.ToString());
		_ht2.Add("GEAREXP", exp.ToString());
		_ht2.Add("NEXTEXP", nextexp.ToString());
		_ht2.Add("MAKETIME",makeTime.ToString());
		_ht2.Add("ENCHANT",enchant.ToString());
		_ht2.Add("FLOOR", floor.ToString());
		_ht2.Add("GEARPOS", pos.ToString());
	}
}

[Serializable]
public class CS_MAKEGEAR : PacketWorker
{
	public CS_MAKEGEAR(int s1, int s2, int s3, int s4)
	{
		_ht.Add("NAME", "CS_MAKEGEAR");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearID", s2.ToString());
		_ht.Add("GearHandle", s3.ToString());
		_ht.Add("GearPos", s4.ToString());
	}
}

[Serializable]
public class GEAREXP : PacketWorker
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// Unlike the other PacketWorker classes here, it writes FloorID, GearHandle and EXP to its own
	/// _ht2 field.
	/// </summary>
	public GEAREXP(int s1, int s2, int s3)
	{
		_ht2.Add("FloorID", s1.ToString());
		_ht2.Add("GearHandle", s2.ToString());
		_ht2.Add("EXP", s3.ToString());
	}
}

[Serializable]
public class SC_BUY_GEAR : PacketWorker
{
    public SC_BUY_GEAR(ArrayList _gearList, int _gold, int type)
	{
		_ht.Add("NAME", "SC_BUY_GEAR");

		_ht.Add("GEARLIST", _gearList);
		_ht.Add("GOLD", _gold.ToString());
		_ht.Add("TYPE", type.ToString());
	}
}

[Serializable]
public class CS_DESTROYGEAR : PacketWorker
{
	public CS_DESTROYGEAR(int s1, int s2)
	{
		_ht.Add("NAME", "CS_DESTROYGEAR");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
	}
}

[Serializable]
public class SC_DESTROYGEARFINISH : PacketWorker
{
	public SC_DESTROYGEARFINISH(int s1, int s2)
	{
		_ht.Add("NAME", "SC_DESTROYGEARFINISH");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
	}
}
//=====================================
//				보물위치변경
//=====================================
[Serializable]
public class CS_REPOSTIONGEAR : PacketWorker
{
	/// <summary>
	/// GearPos here is an int, while CS_MOVE_GEAR sends a float under the different key GEARPOS.
	/// </summary>
	public CS_REPOSTIONGEAR(int s1, int s2, int s3)
	{
		_ht.Add("NAME", "CS_REPOSTIONGEAR");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
		_ht.Add("GearPos", s3.ToString());
	}
}
[Serializable]
public class SC_REPOSTIONGEARFINISH : PacketWorker
{
	public SC_REPOSTIONGEARFINISH(int s1, int s2, int s3)
	{
		_ht.Add("NAME", "SC_REPOSTIONGEARFINISH");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
		_ht.Add("GearPos", s3.ToString());
	}
}

[Serializable]
public class CS_MOVE_GEAR : PacketWorker
{
	/// <summary>
	/// Floor and GEARPOS are spelled differently from the FloorID and GearPos keys above. GEARPOS
	/// is float text in the current culture.
	/// </summary>
	public CS_MOVE_GEAR(int _handle, int _floor, float _pos)
	{
		_ht.Add("NAME", "CS_MOVE_GEAR");
		_ht.Add("GearHandle", _handle.ToString());
		_ht.Add("Floor", _floor.ToString());
		_ht.Add("GEARPOS", _pos.ToString());
	}
}

[Serializable]
public class CS_GEAR_FLOOR_REPLACE : PacketWorker
{
	public CS_GEAR_FLOOR_REPLACE(int _handle1, int _handle2, int _floor, float _pos)
	{
		_ht.Add("NAME", "CS_GEAR_FLOOR_REPLACE");
		_ht.Add("GearHandle1", _handle1.ToString());
		_ht.Add("GearHandle2", _handle2.ToString());
		_ht.Add("Floor", _floor.ToString());
		_ht.Add("GEARPOS", _pos.ToString());
	}
}

[Serializable]
public class SC_MOVE_GEAR : PacketWorker
{
	public SC_MOVE_GEAR(int _handle, int _Beforefloor, int _afterFloor, float _pos)
	{
		_ht.Add("NAME", "SC_MOVE_GEAR");
		_ht.Add("GearHandle", _handle.ToString());
		_ht.Add("BEFORE", _Beforefloor.ToString());
		_ht.Add("AFTER", _afterFloor.ToString());
		_ht.Add("GEARPOS", _pos.ToString());

	}
}

[Serializable]
public class CS_SETGEARFROMBAG : PacketWorker
{
	/// <summary>
	/// Time is a long as text, and the int _idx is stored under GearPos.
	/// </summary>
	public CS_SETGEARFROMBAG(long _time, int _handle, int _floor, int _idx)
	{
		_ht.Add("NAME", "CS_SETGEARFROMBAG");
		_ht.Add("Time", _time.ToString());
		_ht.Add("GearHandle", _handle.ToString());
		_ht.Add("Floor", _floor.ToString());
		_ht.Add("GearPos", _idx.ToString());
	}
}

[Serializable]
public class SC_SETGEARFROMBAG : PacketWorker
{
	/// <summary>
	/// Adds Floor before GearHandle, the reverse of the argument order. The order of Add calls has
	/// no effect on a Hashtable.
	/// </summary>
	public SC_SETGEARFROMBAG(int _handle, int _floor)
	{
		_ht.Add("NAME", "SC_SETGEARFROMBAG");
		_ht.Add("Floor", _floor.ToString());
		_ht.Add("GearHandle", _handle.ToString());
	}
}


//=====================================
//			보물 강화
//=====================================
[Serializable]
public class CS_GEARLV : PacketWorker
{
	public CS_GEARLV(int handle, int gold)
	{
		_ht.Add("NAME", "CS_GEARLV");
		_ht.Add("GearHandle", handle.ToString());
		_ht.Add("GOLD", gold.ToString());
	}
}

[Serializable]
public class SC_GEARLV : PacketWorker
{
	/// <summary>
	/// usergold is stored under GOLD, the same key CS_GEARLV uses for the gold amount it sends.
	/// </summary>
	public SC_GEARLV(int handle, int usergold, int gearlv,int nowexp, int nextexp)
	{
		_ht.Add("NAME", "SC_GEARLV");
		_ht.Add("GearHandle", handle.ToString());
		_ht.Add("GOLD", usergold.ToString());
		_ht.Add("LV", gearlv.ToString());
		_ht.Add("NOWEXP", nowexp.ToString());
		_ht.Add("NEXTEXP", nextexp.ToString());
	}
}
