/*
 * Constructor adds only a NAME entry, CS_GIFTORFRIEND_BOX, and takes no parameters.
 */
using System;

[Serializable]
public class CS_GIFTORFRIEND_BOX : PacketWorker
{
	public CS_GIFTORFRIEND_BOX()
	{
		_ht.Add ("NAME", "CS_GIFTORFRIEND_BOX");
	}
}
