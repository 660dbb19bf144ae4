/*
 * Adds NAME and the reason string, unchanged, under REASON.
 */
using System;

[Serializable]
public class SC_RANDOMBOX: PacketWorker
{
	public SC_RANDOMBOX(string _Reason)
	{
		_ht.Add ("NAME", "SC_RANDOMBOX");
		_ht.Add ("REASON", _Reason);
	}
}
