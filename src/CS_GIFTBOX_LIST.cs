/*
 * Constructor adds only a NAME entry, CS_GIFTBOX_LIST, and takes no parameters.
 */
using System;

[Serializable]
public class CS_GIFTBOX_LIST: PacketWorker
{
	public CS_GIFTBOX_LIST()
	{
		_ht.Add ("NAME", "CS_GIFTBOX_LIST");
	}
}
