/*
 * Adds the gift KEY, ITEM id, COUNT and the long TIME value after NAME, each converted to decimal
 * text.
 */
using System;

[Serializable]
public class SC_GET_GIFTBOX: PacketWorker
{
	public SC_GET_GIFTBOX(int _GiftKey,int _nItemId,int _Count,long time)
	{
		_ht.Add("NAME", "SC_GET_GIFTBOX");
		_ht.Add("KEY", _GiftKey.ToString());
		_ht.Add("ITEM", _nItemId.ToString());
		_ht.Add("COUNT", _Count.ToString());
		_ht.Add("TIME", time.ToString());
	}
}
