/*
 * REQ_FRIEND stores ten values in _ht2, keeping the name unchanged and converting the rest to
 * decimal text. SC_REQ_FRIEND_LIST adds an ArrayList under FRIEND beside NAME.
 */
using System.Collections;
using System;

[Serializable]
public class REQ_FRIEND
{
	public Hashtable _ht2 = new Hashtable();
	
	public REQ_FRIEND(int _dbKey, int _nFriendKey, string _sName, int _nLv, int _nHeroHandle, int nHeroID, int skid, int sklv, int hlv, int limit)
	{
		// DBKEY, taken from _dbKey, sits next to FKEY, so each entry carries two separate integer
		// keys.
		_ht2.Add("DBKEY", _dbKey.ToString());
		_ht2.Add("FKEY", _nFriendKey.ToString());
		_ht2.Add("FNAME", _sName);
		_ht2.Add("LV", _nLv.ToString());
		_ht2.Add("HHANDLE", _nHeroHandle.ToString());
		_ht2.Add("HID", nHeroID.ToString());
		_ht2.Add("SKID", skid.ToString());
		_ht2.Add("SKLV", sklv.ToString());
		_ht2.Add("HLV", hlv.ToString());
		_ht2.Add("LIMIT", limit.ToString());
	}
}
[Serializable]
public class SC_REQ_FRIEND_LIST: PacketWorker
{
	public SC_REQ_FRIEND_LIST(ArrayList _FRIENDS){
		_ht.Add("NAME","SC_REQ_FRIEND_LIST");
		_ht.Add("FRIEND",_FRIENDS);
	}
}
