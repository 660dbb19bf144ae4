/*
 * Serializable packet whose constructor stores its name, CS_CONNECT, under the NAME key.
 */
using System;

[Serializable]
public class CS_CONNECT : PacketWorker
{
	public CS_CONNECT()
	{
		_ht.Add("NAME", "CS_CONNECT");
	}
};
