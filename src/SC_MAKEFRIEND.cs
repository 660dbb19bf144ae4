/*
 * Adds FKEY as text, BABLE as "True" or "False", and FNAME and REASON unchanged.
 */
using System;

[Serializable]
public class SC_MAKEFRIEND : PacketWorker
{
	public SC_MAKEFRIEND(int _nFriendKey, string _sFriendName, bool _bAble, string _sReason)
	{
		_ht.Add("NAME", "SC_MAKEFRIEND");
		_ht.Add("FKEY", _nFriendKey.ToString());
		_ht.Add("FNAME", _sFriendName);
		_ht.Add("BABLE", _bAble.ToString());
		_ht.Add("REASON", _sReason);

	}
}
