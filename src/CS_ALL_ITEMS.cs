/*
 * Constructor adds one NAME entry, CS_ALL_ITEMS, and takes no other data.
 */
using System;

[Serializable]
public class CS_ALL_ITEMS: PacketWorker
{
	public CS_ALL_ITEMS()
	{
		_ht.Add ("NAME", "CS_ALL_ITEMS");
	}
}
