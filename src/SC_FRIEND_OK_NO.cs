/*
 * Adds TOKEY, REASON and BOK. Calling _sReason.ToString() throws NullReferenceException when the
 * reason is null.
 */
using System;

[Serializable]
public class SC_FRIEND_OK_NO : PacketWorker
{
	public SC_FRIEND_OK_NO(int _nFriendKey,string _sReason, bool _bOk)
	{
		_ht.Add("NAME", "SC_FRIEND_OK_NO");
		_ht.Add("TOKEY", _nFriendKey.ToString());
		_ht.Add("REASON", _sReason.ToString());
		_ht.Add("BOK", _bOk.ToString());
	}
}
