/*
 * Adds the caller's KEY and the target's key, name and level under TO-prefixed keys. It then adds
 * the flag under BOK.
 */
using System;

[Serializable]
public class CS_FRIEND_OK_NO : PacketWorker
{
	public CS_FRIEND_OK_NO(int _nKey,int _nFriendKey, string _sFriendName , int _FriendLV, bool _bOk)
	{
		_ht.Add("NAME", "CS_FRIEND_OK_NO");
		_ht.Add("KEY", _nKey.ToString());
		_ht.Add("TOKEY", _nFriendKey.ToString());
		_ht.Add("TONAME", _sFriendName);
		_ht.Add("TOLV", _FriendLV.ToString() );
		// bool.ToString yields "True" or "False", so the flag travels as that text.
		_ht.Add("BOK", _bOk.ToString());
	}
}
