/*
 * Adds NAME, the gift key under KEY and the box id under BOX, both as decimal text.
 */
using System;

[Serializable]
public class CS_GET_GIFTBOX: PacketWorker
{
	public CS_GET_GIFTBOX(int _GiftKey,int _nBoxId)
	{
		_ht.Add("NAME", "CS_GET_GIFTBOX");
		_ht.Add("KEY", _GiftKey.ToString());
		_ht.Add("BOX", _nBoxId.ToString());
	}
}
