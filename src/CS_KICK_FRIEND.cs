/*
 * Adds NAME and the friend key, as decimal text, under FKEY.
 */
using System;

[Serializable]
public class CS_KICK_FRIEND : PacketWorker
{
	public CS_KICK_FRIEND(int _nFriendKey)
	{
		_ht.Add("NAME", "CS_KICK_FRIEND");
		_ht.Add("FKEY", _nFriendKey.ToString());
	}
}
