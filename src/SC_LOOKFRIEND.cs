/*
 * SC_LOOKFRIEND adds an ArrayList under FRIENDS. LOOKFRIEND stores a key, name, level, hero
 * handle, hero id and logout time as text in _ht2.
 */
using System.Collections;
using System;

[Serializable]
public class SC_LOOKFRIEND : PacketWorker
{
	public SC_LOOKFRIEND(ArrayList _array)
	{
		_ht.Add("NAME","SC_LOOKFRIEND");
		_ht.Add("FRIENDS",_array);
	}
}
[Serializable]
public class LOOKFRIEND
{
	public Hashtable _ht2 = new Hashtable();
	public LOOKFRIEND(int _nFriendKey, string _sName, int _nLv, int _nHeroHandle, int nHeroID, System.DateTime logout)
	{
		_ht2.Add("FKEY", _nFriendKey.ToString());
		_ht2.Add("FNAME", _sName);
		_ht2.Add("LV", _nLv.ToString());
		_ht2.Add("HHANDLE", _nHeroHandle.ToString());
		_ht2.Add("HID", nHeroID.ToString());
		// The default DateTime.ToString() layout follows the current culture, unlike FRIEND's
		// fixed pattern.
		_ht2.Add("LOGOUT",logout.ToString());
	}
}
