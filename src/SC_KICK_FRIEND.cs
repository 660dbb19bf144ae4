/*
 * Adds NAME and the friend key, as text, under FKEY, just as CS_KICK_FRIEND does.
 */
using System;

[Serializable]
public class SC_KICK_FRIEND : PacketWorker
{
	public SC_KICK_FRIEND(int _nFriendKey)
	{
		_ht.Add("NAME", "SC_KICK_FRIEND");
		_ht.Add("FKEY", _nFriendKey.ToString());
	}
}
