/*
 * Builds the keyed messages for masteries, helpers, daily gifts, login, account creation,
 * defending state, enchanting, shops, greetings and reward boxes. Each message class derives from
 * PacketWorker, and its constructor adds entries to the inherited _ht hashtable: mostly a NAME
 * entry equal to the class name, plus uppercase field keys. Most numbers and bools are turned into
 * strings with ToString, so a bool arrives as "True" or "False". Lists are stored as the caller's
 * ArrayList reference. DAYGIFT, GROUPUSERINFO, HELLO and RBOX fill their own _ht2 instead and
 * carry no message name; since Hashtable.Add throws on a repeated key, every constructor must add
 * each key once.
 */
using System.Collections;

[System.Serializable]
public class SC_REQ_MASTERY : PacketWorker
{
    /// <summary>
    /// MASTERYS holds the same ArrayList reference the caller passed, so later changes to that list
    /// show in this packet. TOTAL, POINT and COST become decimal strings; for example, a cost of
    /// 150 is stored as "150".
    /// </summary>
    public SC_REQ_MASTERY(ArrayList _listHero, int _ToTalPoint, int _SetPoint, int _Cost)
    {
        _ht.Add("NAME", "SC_REQ_MASTERY");
        _ht.Add("MASTERYS", _listHero);
        _ht.Add("TOTAL", _ToTalPoint.ToString());
        _ht.Add("POINT", _SetPoint.ToString());
        _ht.Add("COST", _Cost.ToString());
    }
}
[System.Serializable]
public class CS_RESET_MASTERY : PacketWorker
{
    /// <summary>
    /// Carries only its NAME, because the request takes no parameters.
    /// </summary>
    public CS_RESET_MASTERY()
    {
        _ht.Add("NAME", "CS_RESET_MASTERY");
    }
}
[System.Serializable]
public class SC_RESET_MASTERY : PacketWorker
{
    public SC_RESET_MASTERY(int _masteryCount, int _cryCount)
    {
        _ht.Add("NAME", "SC_RESET_MASTERY");        
        _ht.Add("COUNT", _masteryCount.ToString());
        _ht.Add("CRY", _cryCount.ToString());
    }
}
[System.Serializable]
public class SC_DEFENDER_MASTERY : PacketWorker
{
    /// <summary>
    /// Like SC_REQ_MASTERY, the list goes in by reference under MASTERYS, but no point totals or
    /// cost are added.
    /// </summary>
    public SC_DEFENDER_MASTERY(ArrayList _listMastery)
    {
        _ht.Add("NAME", "SC_DEFENDER_MASTERY");
        _ht.Add("MASTERYS", _listMastery);
    }
}
[System.Serializable]
public class SC_BRIDAFEN_MAKE_TRANSACTION : PacketWorker
{
    public SC_BRIDAFEN_MAKE_TRANSACTION(string _TRANSACTIONID)
    {
        _ht.Add("NAME", "SC_BRIDAFEN_MAKE_TRANSACTION");
        _ht.Add("TID", _TRANSACTIONID);        
    }
}
[System.Serializable]
public class CS_BRIDAFEN_MAKE_TRANSACTION : PacketWorker
{
    /// <summary>
    /// All six arguments are already strings, and string.ToString returns the same string, so each
    /// value is sent unchanged; for example, _PacketID "A1" goes under ID as "A1". A null argument
    /// throws NullReferenceException at its ToString call, so the packet is never fully built.
    /// </summary>
    public CS_BRIDAFEN_MAKE_TRANSACTION(string _PacketID, string _VALUE1 , string _VALUE2 , string _VALUE3 , string _VALUE4 , string _VALUE5)
    {
        _ht.Add("NAME", "CS_BRIDAFEN_MAKE_TRANSACTION");
        _ht.Add("ID", _PacketID.ToString());
        _ht.Add("VALUE1", _VALUE1.ToString());
        _ht.Add("VALUE2", _VALUE2.ToString());
        _ht.Add("VALUE3", _VALUE3.ToString());
        _ht.Add("VALUE4", _VALUE4.ToString());
        _ht.Add("VALUE5", _VALUE5.ToString());        
    }
}
[System.Serializable]
public class CS_RESET_HELPER : PacketWorker
{
    /// <summary>
    /// The friend key is sent under the HELPER key and the item id under ITEMID, both as decimal
    /// strings.
    /// </summary>
    public CS_RESET_HELPER(int _Itemid, int _friendKey)
    {
        _ht.Add("NAME", "CS_RESET_HELPER");
        _ht.Add("ITEMID", _Itemid.ToString());
        _ht.Add("HELPER", _friendKey.ToString());        
    }
}
[System.Serializable]
public class SC_RESET_HELPER : PacketWorker
{
    /// <summary>
    /// SUCC comes from bool.ToString, so a success sends "True" and a failure "False", both
    /// capitalized.
    /// </summary>
    public SC_RESET_HELPER(int _friendKey, bool _succ)
    {
        _ht.Add("NAME", "SC_RESET_HELPER");
        _ht.Add("HELPER", _friendKey.ToString());
        _ht.Add("SUCC", _succ.ToString());
    }
}
[System.Serializable]
public class SC_UPDATE_MOBA_COIN : PacketWorker
{
    /// <summary>
    /// Carries only NAME; no coin amount is included.
    /// </summary>
    public SC_UPDATE_MOBA_COIN()
    {
        _ht.Add("NAME", "SC_UPDATE_MOBA_COIN");
    }
}

[System.Serializable]
public class SC_ITEMTOCR : PacketWorker
{
    public SC_ITEMTOCR(int _ID, int _Count, int _INCR, int TOTALCR)
    {
        _ht.Add("NAME", "SC_ITEMTOCR");
        _ht.Add("ID", _ID.ToString());
        _ht.Add("COUNT", _Count.ToString());
        _ht.Add("INCR", _INCR.ToString());
        _ht.Add("TOTALCR", TOTALCR.ToString());
    }
}
[System.Serializable]
public class CS_BPSENDFRIEND : PacketWorker
{
    public CS_BPSENDFRIEND(int _Key)
    {
        _ht.Add("NAME", "CS_BPSENDFRIEND");
        _ht.Add("FKEY", _Key.ToString());
    }
}
[System.Serializable]
public class SC_BPSENDFRIEND : PacketWorker
{
    /// <summary>
    /// Month and day travel as two separate decimal strings rather than one date value, e.g. 3 and
    /// 7 become "3" and "7". SUCC follows bool.ToString casing.
    /// </summary>
    public SC_BPSENDFRIEND(int _Key, int _Month, int _Day, bool _Succ)
    {
        _ht.Add("NAME", "SC_BPSENDFRIEND");
        _ht.Add("FKEY", _Key.ToString());
        _ht.Add("MONTH", _Month.ToString());
        _ht.Add("DAY", _Day.ToString());
        _ht.Add("SUCC", _Succ.ToString());
    }
}
[System.Serializable]
public class CS_DELETE_HEROS : PacketWorker
{
    /// <summary>
    /// The handle list is stored by reference under the one-letter key H.
    /// </summary>
    public CS_DELETE_HEROS(ArrayList _DeleteHeroHandles)
    {
        _ht.Add("NAME", "CS_DELETE_HEROS");
        _ht.Add("H", _DeleteHeroHandles);        
    }
}
[System.Serializable]
public class SC_DELETE_HEROS : PacketWorker
{
    /// <summary>
    /// Uses the same H key and list-by-reference as CS_DELETE_HEROS, and adds FOOD as a decimal
    /// string.
    /// </summary>
    public SC_DELETE_HEROS(ArrayList _DeleteHeroHandles ,int _FOOD)
    {
        _ht.Add("NAME", "SC_DELETE_HEROS");
        _ht.Add("H", _DeleteHeroHandles);
        _ht.Add("FOOD", _FOOD.ToString());
    }
}
[System.Serializable]
public class SC_TUTORIAL_END : PacketWorker
{
    public SC_TUTORIAL_END(int _gold, int _food, int _bp)
    {
        _ht.Add("NAME", "SC_TUTORIAL_END");
        _ht.Add("GOLD", _gold.ToString());
        _ht.Add("FOOD", _food.ToString());
        _ht.Add("BP", _bp.ToString());        
    }
}
[System.Serializable]
public class LC_NOTICE : PacketWorker
{
    /// <summary>
    /// LC_NOTICE and SC_NOTICE build the same NOTICE entry and differ only in NAME, so NAME alone
    /// tells them apart. A null notice is stored as a null value, which Hashtable allows.
    /// </summary>
    public LC_NOTICE(string _Notice)
    {
        _ht.Add("NAME", "LC_NOTICE");
        _ht.Add("NOTICE", _Notice);
    }
}
[System.Serializable]
public class SC_NOTICE : PacketWorker
{
    public SC_NOTICE(string _Notice)
    {
        _ht.Add("NAME", "SC_NOTICE");
        _ht.Add("NOTICE", _Notice);
    }
}
[System.Serializable]
public class SC_BRIDAFEN_PUSH : PacketWorker
{
    /// <summary>
    /// _DENAID goes under ID and _text under TEXT with no conversion.
    /// </summary>
    public SC_BRIDAFEN_PUSH(string _DENAID , string _text)
    {
        _ht.Add("NAME", "SC_BRIDAFEN_PUSH");
        _ht.Add("ID", _DENAID);
        _ht.Add("TEXT", _text);
    }
}
/// <summary>
/// Not a PacketWorker: it owns its own _ht2 hashtable holding DAY and GIFT as strings, with no NAME
/// entry.
/// </summary>
[System.Serializable]
public class DAYGIFT
{
    public Hashtable _ht2 = new Hashtable();
    public DAYGIFT(int _Day, int _GIFT)
    {
        _ht2.Add("DAY", _Day.ToString());
        _ht2.Add("GIFT", _GIFT.ToString());
    }
}
[System.Serializable]
public class CS_DAILYEVENT_GIFTS : PacketWorker
{
    public CS_DAILYEVENT_GIFTS()
    {
        _ht.Add("NAME", "CS_DAILYEVENT_GIFTS");
    }
}
[System.Serializable]
public class SC_DAILYEVENT_GIFTS : PacketWorker
{
    /// <summary>
    /// The DAYGIFTS list is stored as passed, so whatever objects it holds go through unchanged.
    /// </summary>
    public SC_DAILYEVENT_GIFTS(ArrayList _DAYGIFT)
    {
        _ht.Add("NAME", "SC_DAILYEVENT_GIFTS");
        _ht.Add("DAYGIFTS", _DAYGIFT);
    }
}
[System.Serializable]
public class CS_GETDAY : PacketWorker
{
    public CS_GETDAY()
    {
        _ht.Add("NAME", "CS_GETDAY");
    }
}
[System.Serializable]
public class SC_GETDAY : PacketWorker
{
    /// <summary>
    /// The count goes under GETDAYS and the flag under ISGET as "True" or "False".
    /// </summary>
    public SC_GETDAY(int _DAYGIFTCOUNT, bool _isget)
    {
        _ht.Add("NAME", "SC_GETDAY");
        _ht.Add("GETDAYS", _DAYGIFTCOUNT.ToString());
        _ht.Add("ISGET", _isget.ToString());
    }
}
[System.Serializable]
public class CS_REQ_DAILYGIFT : PacketWorker
{
    public CS_REQ_DAILYGIFT()
    {
        _ht.Add("NAME", "CS_REQ_DAILYGIFT");
    }
}
[System.Serializable]
public class SC_REQ_DAILYGIFT : PacketWorker
{
    public SC_REQ_DAILYGIFT(	bool		_bGet)
    {
        _ht.Add("NAME", "SC_REQ_DAILYGIFT");
        _ht.Add("GET", _bGet.ToString());
    }
}
[System.Serializable]
public class CS_REQ_EARNINFOGOLD : PacketWorker
{
    public CS_REQ_EARNINFOGOLD()
    {
        _ht.Add("NAME", "CS_REQ_EARNINFOGOLD");
    }
}
[System.Serializable]
public class CS_REQ_EARNINFOFOOD : PacketWorker
{
    public CS_REQ_EARNINFOFOOD()
    {
        _ht.Add("NAME", "CS_REQ_EARNINFOFOOD");
    }
}
[System.Serializable]
public class CS_ACCOUNT_LOGIN : PacketWorker
{
    /// <summary>
    /// UID and VER are strings passed through ToString, so a null argument throws. OriginGuestUID
    /// and CHN are read from PlatformMng when the packet is constructed, not taken from arguments.
    /// </summary>
    public CS_ACCOUNT_LOGIN(		string		_UID ,
									string		_Ver)				
	{
        _ht.Add("NAME", "CS_ACCOUNT_LOGIN");
        _ht.Add("UID", _UID.ToString());		
		_ht.Add("VER", _Ver.ToString());

		_ht.Add("OriginGuestUID", PlatformMng.GetOriginGuestUid());
		_ht.Add("CHN", PlatformMng.GetChannel());
	}
}
[System.Serializable]
public class GROUPUSERINFO
{
    public Hashtable _ht2 = new Hashtable();
    /// <summary>
    /// Here NAME holds the server name _sName, not a message name. RVER is added as a boxed int
    /// while PORT, USERCOUNT and LV become strings, so RVER arrives as a number and the others as
    /// text. LOGOUTTIME turns the long into a decimal string, e.g. 42 becomes "42". STATE goes
    /// through string.ToString, so a null state throws.
    /// </summary>
    public GROUPUSERINFO(		int		_ServerGroup		,
                                string	_State				,
								string	_sName				,
								string	_IP					,
								int		_Port				,
								int		_UserCount			,
								string _VER					,
								int	_rVer					,
								string	_Keyid				,
								string	_NICK				,
								int		_LV ,
								long	_LogoutTime)
    {
        _ht2.Add("GROUP", _ServerGroup.ToString());
        _ht2.Add("STATE", _State.ToString());
        _ht2.Add("NAME", _sName);
        _ht2.Add("IP", _IP);
        _ht2.Add("PORT", _Port.ToString());
        _ht2.Add("USERCOUNT", _UserCount.ToString());
        _ht2.Add("VER", _VER);
        _ht2.Add("RVER", _rVer);
        _ht2.Add("KEYID", _Keyid);
        _ht2.Add("NICK", _NICK);
        _ht2.Add("LV", _LV.ToString());
        _ht2.Add("LOGOUTTIME", _LogoutTime.ToString());
    }
};

[System.Serializable]
public class SC_ACCOUNT_LOGIN : PacketWorker
{
    /// <summary>
    /// GINFO holds the caller's ArrayList by reference.
    /// </summary>
    public SC_ACCOUNT_LOGIN(	string		_UID ,
								ArrayList	_ar_GROUPUSERINFO	)
	{
        _ht.Add("NAME", "SC_ACCOUNT_LOGIN");
        _ht.Add("UID", _UID.ToString());
        _ht.Add("GINFO", _ar_GROUPUSERINFO);
    }
};

[System.Serializable]
public class CS_MAKE_ID : PacketWorker
{
    /// <summary>
    /// Uses two styles: the first six entries are written straight into _ht, then NAME and the rest
    /// go through the inherited addName and add helpers. A null _pNum and a null SauthUser.userName
    /// are replaced by empty strings; all other device and platform lookups are passed as returned.
    /// It reads PlayerData.CURRENTPLAYER.SauthUser, so a current player with a SauthUser must exist
    /// before construction, or a NullReferenceException is thrown.
    /// </summary>
    public CS_MAKE_ID(	string		_NICK		,
                        string      _pNum       ,
                        int         _market     ,
                        string      _com,
						string      _OS,
						string      _device)

	{
		_ht.Add("OldAccountId"	, PlatformMng.GetOriginGuestUid());
		_ht.Add("NUM"			, _pNum == null ? string.Empty : _pNum);
		_ht.Add("MARKET"		, _market.ToString());
		_ht.Add("COM"			, _com);
		_ht.Add("OS"			, _OS);
		_ht.Add("DEVICE"		, DeviceInfo.GetDeviceModel());


		addName("CS_MAKE_ID");
		add("NICK"				, _NICK);
		add("UID"				, PlayerData.CURRENTPLAYER.SauthUser.uid);
		add("LOGIN_NAME"		, PlayerData.CURRENTPLAYER.SauthUser.loginName);
		add("LOGIN_UID"			, PlayerData.CURRENTPLAYER.SauthUser.loginUid);
		add("UserName"			, PlayerData.CURRENTPLAYER.SauthUser.userName == null ? string.Empty : PlayerData.CURRENTPLAYER.SauthUser.userName );
		
		add("DeviceHeight"		, DeviceInfo.GetDeviceHeight().ToString());
		add("DeviceWidth"		, DeviceInfo.GetDeviceWidth().ToString());
		add("DeviceModel"		, DeviceInfo.GetDeviceModel());

		add("OSName"			, DeviceInfo.GetOSName());
		add("OSVer"				, DeviceInfo.GetOSVersion());				
		add("MAC"				, DeviceInfo.GetMacAddress());				
		add("UDID"				, DeviceInfo.GetUDID());			
		add("Channel"			, PlatformMng.GetChannel());
		add("AppChannel"		, PlatformMng.GetAppChannel());
		add("AppVer"			, PlatformMng.GetAppVersion());
		add("ISP"				, DeviceInfo.GetISP());
		add("Network"			, DeviceInfo.GetNetwork());
	}
}
[System.Serializable]
public class SC_MAKE_ID : PacketWorker
{
    public SC_MAKE_ID(		string		_NICK	,
							string		_ID		,
							int			_Key)
	{
        _ht.Add("NAME", "SC_MAKE_ID");
        _ht.Add("NICK", _NICK);
        _ht.Add("UID", _ID);
        _ht.Add("KEY", _Key.ToString());		
	}
};
[System.Serializable]
public class CS_DEFENDING : PacketWorker
{
    /// <summary>
    /// The login uid string goes under UID and the int key under KEY as a decimal string.
    /// </summary>
    public CS_DEFENDING(	string		loginuid,
							int _key)
	{
        _ht.Add("NAME", "CS_DEFENDING");
		_ht.Add("UID",loginuid);
        _ht.Add("KEY", _key.ToString());
	}
};
[System.Serializable]
public class LM_DEFENDING : PacketWorker
{
    public LM_DEFENDING(	int _key)
	{
        _ht.Add("NAME", "LM_DEFENDING");
        _ht.Add("KEY", _key.ToString());
	}
};
[System.Serializable]
public class ML_DEFENDING : PacketWorker
{
    /// <summary>
    /// Adds the DEF flag as "True" or "False" alongside the key that LM_DEFENDING carries alone.
    /// </summary>
    public ML_DEFENDING(	int _key	, bool _bDefending)
	{
        _ht.Add("NAME", "ML_DEFENDING");
        _ht.Add("KEY", _key.ToString());
		_ht.Add("DEF", _bDefending.ToString());
	}
};
[System.Serializable]
public class SC_DEFENDING : PacketWorker
{
    /// <summary>
    /// Pairs the DEF flag with RTIME, the remaining time turned from a long into a decimal string.
    /// </summary>
    public SC_DEFENDING( bool _bDefending , long _RemainTime)
	{
        _ht.Add("NAME", "SC_DEFENDING");
		_ht.Add("DEF", _bDefending.ToString());
		_ht.Add("RTIME", _RemainTime.ToString());
	}
};

[System.Serializable]
public class CS_CH_LOGIN : PacketWorker
{
    /// <summary>
    /// NAME and KEY are set first through addName and add. Old account id, version, OS, number,
    /// model, type, company and market are then written straight into _ht, with a null _pNum or
    /// _pModel becoming an empty string. Player and device fields follow the same pattern as
    /// CS_MAKE_ID, including the need for PlayerData.CURRENTPLAYER.SauthUser to be set.
    /// </summary>
    public CS_CH_LOGIN(int _Key, string _pNum, string _pModel, int _market, string _com, string _cVer, string _cType, string _OS, string _device)
	{
		addName("CS_CH_LOGIN");
		add("KEY"				, _Key.ToString());
		_ht.Add("OldAccountId"	, PlatformMng.GetOriginGuestUid());
		_ht.Add("VER"			, _cVer);
		_ht.Add("OS"			, _OS);
		_ht.Add("NUM"			, _pNum == null ? string.Empty : _pNum);
		_ht.Add("MODEL"			, _pModel == null ? string.Empty : _pModel);
		_ht.Add("TYPE"			, _cType);
		_ht.Add("COM"			, _com);
		_ht.Add("MARKET"		, _market.ToString());
		
		add("UID"				, PlayerData.CURRENTPLAYER.SauthUser.uid);
		
		add("LOGIN_NAME"		, PlayerData.CURRENTPLAYER.SauthUser.loginName);
		add("LOGIN_UID"			, PlayerData.CURRENTPLAYER.SauthUser.loginUid);
		add("UserName"			, PlayerData.CURRENTPLAYER.SauthUser.userName == null? string.Empty:PlayerData.CURRENTPLAYER.SauthUser.userName );

		add("DeviceHeight"		, DeviceInfo.GetDeviceHeight().ToString());
		add("DeviceWidth"		, DeviceInfo.GetDeviceWidth().ToString());

		add("DeviceModel"		, DeviceInfo.GetDeviceModel());
		// Each log line records only whether the getter returned null, as "True" or "False", never
		// the value itself. Every getter is called a second time for the log, so a getter whose
		// result changes between calls can log a different state from the one that was added.
		Util.CustomLog("CS_CH_LOGIN: DeviceModel:" + (DeviceInfo.GetDeviceModel() == null));
		add("OSName"			, DeviceInfo.GetOSName());
		Util.CustomLog("CS_CH_LOGIN: OSName:" + (DeviceInfo.GetOSName() == null));
		add("OSVer"				, DeviceInfo.GetOSVersion());
		Util.CustomLog("CS_CH_LOGIN: OSVer:" + (DeviceInfo.GetOSVersion() == null));
		add("MAC"				, DeviceInfo.GetMacAddress());
		Util.CustomLog("CS_CH_LOGIN: MAC:" + (DeviceInfo.GetMacAddress() == null));
		add("UDID"				, DeviceInfo.GetUDID());
		Util.CustomLog("CS_CH_LOGIN: UDID:" + (DeviceInfo.GetUDID() == null));
		add("Channel"			, PlatformMng.GetChannel());
		Util.CustomLog("CS_CH_LOGIN: Channel:" + (PlatformMng.GetChannel() == null));
		add("AppChannel"		, PlatformMng.GetAppChannel());
		Util.CustomLog("CS_CH_LOGIN: AppChannel:" + (PlatformMng.GetAppChannel() == null));
		add("AppVer"			, PlatformMng.GetAppVersion());
		Util.CustomLog("CS_CH_LOGIN: AppVer:" + (PlatformMng.GetAppVersion() == null));
		// ResVer is the only entry taken from BundleManager; GetInstance must return a ready
		// object, and the resource version is turned into a string.
		add("ResVer"			, BundleManager.GetInstance().GetResourceVersion().ToString());
		add("ISP"				, DeviceInfo.GetISP());
		Util.CustomLog("CS_CH_LOGIN: ISP:" + (DeviceInfo.GetISP() == null));

		add("Network"			, DeviceInfo.GetNetwork());
		Util.CustomLog("CS_CH_LOGIN: Network:" + (DeviceInfo.GetNetwork() == null));

		// IOS is the literal lowercase "false", unlike the capitalized "False" that bool.ToString
		// gives elsewhere in these packets, so comparing the two needs a case-insensitive match.
		_ht.Add("IOS"			, "false");					
	}
}
[System.Serializable]
public class SC_CH_LOGIN_FAIL : PacketWorker
{
    public SC_CH_LOGIN_FAIL(int _key, string _reason)
	{
        _ht.Add("NAME", "SC_CH_LOGIN_FAIL");
        _ht.Add("KEY", _key.ToString());
        _ht.Add("REASON", _reason);
	}
};
[System.Serializable]
public class CS_CH_QUERY : PacketWorker
{
    public CS_CH_QUERY(string _order)
	{
        _ht.Add("NAME", "CS_CH_QUERY");
        _ht.Add("ORDER", _order);
	}
};
[System.Serializable]
public class SC_CH_CREATE : PacketWorker
{
    public SC_CH_CREATE(string _OrderId)
	{
        _ht.Add("NAME", "SC_CH_CREATE");
        _ht.Add("ORDERID", _OrderId);
	}
};
[System.Serializable]
public class CS_ENCHANT : PacketWorker
{
    /// <summary>
    /// Target handle, material handle and item id become decimal strings under THANDLE, MHANDLE and
    /// ITEM.
    /// </summary>
    public CS_ENCHANT(int _targetHandle, int _materialHandle,int _item)
    {
        _ht.Add("NAME", "CS_ENCHANT");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("MHANDLE", _materialHandle.ToString());
        _ht.Add("ITEM", _item.ToString());
    }
};
[System.Serializable]
public class SC_ENCHANT_FAIL : PacketWorker
{
    /// <summary>
    /// Has the same keys as SC_ENCHANT plus REASON, the failure code as a decimal string, so code
    /// that reads the SC_ENCHANT fields also reads this packet.
    /// </summary>
    public SC_ENCHANT_FAIL(int _targetHandle ,int _materialHandle, int _Limit, int _nGold, int _nFood ,int nFailReason)
    {
		
        _ht.Add("NAME", "SC_ENCHANT_FAIL");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("MHANDLE", _materialHandle.ToString());
        _ht.Add("LIMIT", _Limit.ToString());
        _ht.Add("GOLD", _nGold.ToString());
        _ht.Add("FOOD", _nFood.ToString());
        _ht.Add("REASON", nFailReason.ToString());
    }
};
[System.Serializable]
public class SC_ENCHANT : PacketWorker
{
    public SC_ENCHANT(int _targetHandle, int _materialHandle, int _Limit, int _nGold, int _nFood)
    {
        _ht.Add("NAME", "SC_ENCHANT");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("MHANDLE", _materialHandle.ToString());
        _ht.Add("LIMIT", _Limit.ToString());
        _ht.Add("GOLD", _nGold.ToString());
        _ht.Add("FOOD", _nFood.ToString());
    }
};
[System.Serializable]
public class CS_BUY_ITEM : PacketWorker
{
    public CS_BUY_ITEM(int _Itemid, int _count)
    {
        _ht.Add("NAME", "CS_BUY_ITEM");
        _ht.Add("ITEMID", _Itemid.ToString());
        _ht.Add("COUNT", _count.ToString());        
    }
};

[System.Serializable]
public class SC_BUY_ITEM : PacketWorker
{
    /// <summary>
    /// COUNT and TCOUNT keep the per-purchase and total counts apart, e.g. _count 2 and _totalcount
    /// 5 give "2" and "5". TIME is the long time as a decimal string.
    /// </summary>
    public SC_BUY_ITEM(int _Itemid, int _count, int _totalcount, int _CR, int _Gold, int _Food , long time)
    {
        _ht.Add("NAME", "SC_BUY_ITEM");
        _ht.Add("ITEMID", _Itemid.ToString());
        _ht.Add("COUNT", _count.ToString());
        _ht.Add("TCOUNT", _totalcount.ToString());
        _ht.Add("CR", _CR.ToString());
        _ht.Add("GOLD", _Gold.ToString());
        _ht.Add("FOOD", _Food.ToString());
        _ht.Add("TIME", time.ToString());  
    }
};
[System.Serializable]
public class CS_ENCHANT_ITEM : PacketWorker
{
    /// <summary>
    /// Unlike CS_ENCHANT, the material is an item id under MITEMID rather than a hero handle under
    /// MHANDLE.
    /// </summary>
    public CS_ENCHANT_ITEM(int _targetHandle, int _itemID ,int _item)
    {
        _ht.Add("NAME", "CS_ENCHANT_ITEM");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("MITEMID", _itemID.ToString());
        _ht.Add("ITEM", _item.ToString());
    }
};
[System.Serializable]
public class SC_ENCHANT_ITEM : PacketWorker
{
    /// <summary>
    /// Reports the material as a count under MCOUNT instead of a handle.
    /// </summary>
    public SC_ENCHANT_ITEM(int _targetHandle, int _materialCOUNT, int _Limit, int _nGold, int _nFood)
    {
        _ht.Add("NAME", "SC_ENCHANT_ITEM");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("MCOUNT", _materialCOUNT.ToString());
        _ht.Add("LIMIT", _Limit.ToString());
        _ht.Add("GOLD", _nGold.ToString());
        _ht.Add("FOOD", _nFood.ToString());
    }
};
[System.Serializable]
public class CS_HELLO_INFO : PacketWorker
{
    public CS_HELLO_INFO()
    {
        _ht.Add("NAME", "CS_HELLO_INFO");
    }
}
[System.Serializable]
public class HELLO
{
    public Hashtable _ht2 = new Hashtable();
    /// <summary>
    /// A greeting record kept in its own _ht2. The keys Gift and Time are mixed case while the
    /// others are uppercase, and Hashtable keys are case-sensitive with the default comparer, so
    /// lookups must match exactly. _Time goes through string.ToString, so a null time throws; TICK
    /// holds the long tick as a decimal string.
    /// </summary>
    public HELLO(int _HKey, string _SendName,int _Gift, int _nHeroID, int hlv, int skid, int sklv, int PlayerSkid, int PlayerSKlv, int limit, string _Time, long _Tick)
    {
        _ht2.Add("KEY", _HKey.ToString());
        _ht2.Add("SNAME", _SendName);
        _ht2.Add("Gift", _Gift.ToString());
        _ht2.Add("HID" , _nHeroID.ToString());
        _ht2.Add("HLV" , hlv.ToString());
        _ht2.Add("SKID" , skid.ToString());
        _ht2.Add("SKLV" , sklv.ToString());
        _ht2.Add("PSKID" , PlayerSkid.ToString());
        _ht2.Add("PSKLV" , PlayerSKlv.ToString());
        _ht2.Add("LIMIT" , limit.ToString());
        _ht2.Add("Time", _Time.ToString());
        _ht2.Add("TICK", _Tick.ToString());
    }
}
[System.Serializable]
public class SC_HELLO_INFO : PacketWorker
{
    /// <summary>
    /// HELLO holds the list by reference, and FINISH is "True" or "False".
    /// </summary>
    public SC_HELLO_INFO(ArrayList _HInfo, bool _Finish)
    {
        _ht.Add("NAME", "SC_HELLO_INFO");
        _ht.Add("HELLO", _HInfo);
        _ht.Add("FINISH", _Finish.ToString());
    }
}
[System.Serializable]
public class CS_GET_HELLO : PacketWorker
{
    public CS_GET_HELLO(int _HelloKey)
    {
        _ht.Add("NAME", "CS_GET_HELLO");
        _ht.Add("KEY", _HelloKey.ToString());
    }
}
[System.Serializable]
public class SC_GET_HELLO : PacketWorker
{
    /// <summary>
    /// The key and both amounts become decimal strings under KEY, BP and PBP.
    /// </summary>
    public SC_GET_HELLO(int _HelloKey, int _GetBp, int _PlayerBP)
    {
        _ht.Add("NAME", "SC_GET_HELLO");
        _ht.Add("KEY", _HelloKey.ToString());
        _ht.Add("BP", _GetBp.ToString());        
        _ht.Add("PBP", _PlayerBP.ToString());
    }
}
[System.Serializable]
public class CS_GET_HELLO_ALL : PacketWorker
{
    public CS_GET_HELLO_ALL()
    {
        _ht.Add("NAME", "CS_GET_HELLO_ALL");
    }
}
[System.Serializable]
public class SC_GET_HELLO_ALL : PacketWorker
{
    public SC_GET_HELLO_ALL(int _Count, int _GetBp, int _PlayerBP)
    {
        _ht.Add("NAME", "SC_GET_HELLO_ALL");
        _ht.Add("COUNT", _Count.ToString());
        _ht.Add("BP", _GetBp.ToString());
        _ht.Add("PBP", _PlayerBP.ToString());
    }
}
[System.Serializable]
public class CS_REQ_TUTODATA : PacketWorker
{
    public CS_REQ_TUTODATA()
    {
        _ht.Add("NAME", "CS_REQ_TUTODATA");
    }
}
[System.Serializable]
public class SC_REQ_TUTODATA : PacketWorker
{         
    /// <summary>
    /// Unlike the other packets, all twelve counts are added as boxed ints, not strings, so a
    /// reader gets int values: nh of 3 is stored as 3, not "3". Hero and gear counts share the
    /// prefixes N, R, SR, HSR, UR and HUR, with a HERO or GEAR suffix.
    /// </summary>
    public SC_REQ_TUTODATA(int nh, int rh, int srh, int hsrh, int urh, int hurh, 
                    int ng, int rg, int srg, int hsrg, int urg, int hurg)
    {
        _ht.Add("NAME", "SC_REQ_TUTODATA");
        _ht.Add("NHERO", nh);
        _ht.Add("RHERO", rh);
        _ht.Add("SRHERO", srh);
        _ht.Add("HSRHERO", hsrh);
        _ht.Add("URHERO", urh);
        _ht.Add("HURHERO", hurh);

        _ht.Add("NGEAR", ng);
        _ht.Add("RGEAR", rg);
        _ht.Add("SRGEAR", srg);
        _ht.Add("HSRGEAR", hsrg);
        _ht.Add("URGEAR", urg);
        _ht.Add("HURGEAR", hurg);
    }
}
[System.Serializable]
public class CS_CHPREWARD_INFO : PacketWorker
{
    /// <summary>
    /// Chapter id and step go as decimal strings under CHPID and STEP.
    /// </summary>
    public CS_CHPREWARD_INFO(int _ChapterId, int step)
    {
        _ht.Add("NAME", "CS_CHPREWARD_INFO");
        _ht.Add("CHPID",_ChapterId.ToString());
        _ht.Add("STEP",step.ToString());
    }
}
[System.Serializable]
public class SC_CHPREWARD_INFO : PacketWorker
{
    public SC_CHPREWARD_INFO(int _GiftBoxId)
    {
        _ht.Add("NAME", "SC_CHPREWARD_INFO");
        _ht.Add("GID", _GiftBoxId.ToString());
    }
}
[System.Serializable]
public class SC_USE_ITEM_FAILGOLD : PacketWorker
{
    public SC_USE_ITEM_FAILGOLD()
    {
        _ht.Add("NAME", "SC_USE_ITEM_FAILGOLD");
    }
}
[System.Serializable]
public class SC_USE_ITEM_FAILFOOD : PacketWorker
{
    public SC_USE_ITEM_FAILFOOD()
    {
        _ht.Add("NAME", "SC_USE_ITEM_FAILFOOD");
    }
}
/// <summary>
/// Derives from PacketWorker, but its constructor fills only its own _ht2 with six string fields
/// and adds no NAME, like the standalone record types.
/// </summary>
[System.Serializable]
public class RBOX : PacketWorker
{
    public Hashtable _ht2 = new Hashtable();
    public RBOX(int handle, int type, int num, int lv, int keep, int sec)
    {
        _ht2.Add("HANDLE", handle.ToString());        
        _ht2.Add("TYPE", type.ToString());
        _ht2.Add("NUM", num.ToString());
        _ht2.Add("LV", lv.ToString());
        _ht2.Add("KEEP", keep.ToString());
        _ht2.Add("SEC", sec.ToString());
    }
}
[System.Serializable]
public class SC_RBOX_INFO : PacketWorker
{
    public SC_RBOX_INFO(ArrayList boxList)
    {
        _ht.Add("NAME", "SC_RBOX_INFO");
        _ht.Add("BOX", boxList);
    }
}
[System.Serializable]
public class CS_ADD_RBOX : PacketWorker
{
    public CS_ADD_RBOX(int type)
    {
        _ht.Add("NAME", "CS_ADD_RBOX");
        _ht.Add("TYPE", type.ToString());
    }
}
[System.Serializable]
public class SC_ADD_RBOX : PacketWorker
{  
    /// <summary>
    /// The parameter order (handle, num, type, ...) differs from the key order, and num comes
    /// second. Swapping num and type at a call site compiles but files each value under the other
    /// key. TIME is a long here, while CS_LVUP_RBOX takes an int time.
    /// </summary>
    public SC_ADD_RBOX(int handle, int num, int type, long time, int gold, int food)
    {        
        _ht.Add("NAME", "SC_ADD_RBOX");
        _ht.Add("HANDLE", handle.ToString());
        _ht.Add("TYPE", type.ToString());
        _ht.Add("TIME", time.ToString());
        _ht.Add("NUM", num.ToString());
        _ht.Add("GOLD", gold.ToString());
        _ht.Add("FOOD", food.ToString());
    }
}
[System.Serializable]
public class CS_LVUP_RBOX : PacketWorker
{ 
    /// <summary>
    /// Handle and time go in as decimal strings, and time is an int here, e.g. 30 becomes "30".
    /// </summary>
    public CS_LVUP_RBOX(int handle, int time)
    {        
        _ht.Add("NAME", "CS_LVUP_RBOX");
        _ht.Add("HANDLE", handle.ToString());
        _ht.Add("TIME", time.ToString());
    }
}
