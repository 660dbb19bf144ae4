/*
 * Packs the target's key, name, level, hero handle and hero id under FKEY, FNAME, LV, HHANDLE and
 * HID. Only the name is stored without conversion.
 */
using System;

[Serializable]
public class CS_MAKEFRIEND : PacketWorker
{
	public CS_MAKEFRIEND(int _nFriendKey, string _sFriendName, int _nLv, int _nHeroHandle, int nHeroID)
	{
		_ht.Add("NAME", "CS_MAKEFRIEND");
		_ht.Add("FKEY", _nFriendKey.ToString());
		_ht.Add("FNAME", _sFriendName);
		_ht.Add("LV", _nLv.ToString());
		_ht.Add("HHANDLE", _nHeroHandle.ToString());
		_ht.Add("HID", nHeroID.ToString());
	}
}
