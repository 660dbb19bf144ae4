/*
 * FRIEND stores its seventeen arguments in _ht2, converting each value except the name to text.
 * SC_RANDOMFRIENDS adds an ArrayList under FRIEND beside NAME.
 */
using System.Collections;
using System;

[Serializable]
public class FRIEND
{
	public Hashtable _ht2 = new Hashtable();
	
	public FRIEND(int _nFriendKey, string _sName, int _nLv, int _nHeroHandle, int nHeroID, long lRemainTime, int Month, int Day, int fUid, int HLv, int SKID, int SKLV, int UserSKID,int UserSkLV, int Limit, System.DateTime lastLogout, int Loginflag)
	{
		_ht2.Add("FKEY", _nFriendKey.ToString());
		_ht2.Add("FNAME", _sName);
		_ht2.Add("LV", _nLv.ToString());
		_ht2.Add("HHANDLE", _nHeroHandle.ToString());
		_ht2.Add("HID", nHeroID.ToString());
		// lRemainTime is a long, so the TIME text may hold values beyond int range.
		_ht2.Add("TIME", lRemainTime.ToString());
		_ht2.Add("MONTH", Month.ToString());
		_ht2.Add("DAY", Day.ToString());
		_ht2.Add("FUID", fUid.ToString());
		_ht2.Add("HLV", HLv.ToString());
		_ht2.Add("SKID", SKID.ToString());
		_ht2.Add("SKLV", SKLV.ToString());
		// UserSKID goes under UID and UserSkLV under ULV. These keys do not follow the parameter
		// names.
		_ht2.Add("UID", UserSKID.ToString());
		_ht2.Add("ULV", UserSkLV.ToString());
		_ht2.Add("LIMIT", Limit.ToString());
		// The custom pattern uses a 24-hour clock and drops seconds. It fixes the field order,
		// unlike the default ToString used for LOGOUT in MAIL and LOOKFRIEND.
		_ht2.Add("LOGOUT",lastLogout.ToString("yyyy-MM-dd HH:mm"));
		_ht2.Add("LF" , Loginflag.ToString());
	}
}
[Serializable]
public class SC_RANDOMFRIENDS: PacketWorker
{
	public SC_RANDOMFRIENDS(ArrayList _FRIENDS){
		_ht.Add("NAME","SC_RANDOMFRIENDS");
		_ht.Add("FRIEND",_FRIENDS);
	}
}
