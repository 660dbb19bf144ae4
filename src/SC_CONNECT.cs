/*
 * Constructor adds only a NAME entry, SC_CONNECT, and takes no parameters.
 */
using System;

[Serializable]
public class SC_CONNECT : PacketWorker
{
	public SC_CONNECT()
	{
		_ht.Add("NAME", "SC_CONNECT");
	}
}
