/*
 * Adds ITEMID, COUNT and TCOUNT as decimal text, extending CS_USE_ITEM's layout with the
 * _totalcount value.
 */
using System;

[Serializable]
public class SC_USE_ITEM: PacketWorker
{
	public SC_USE_ITEM(int _Itemid,int _count,int _totalcount)
	{
		_ht.Add ("NAME", "SC_USE_ITEM");
		_ht.Add ("ITEMID", _Itemid.ToString ());
		_ht.Add ("COUNT", _count.ToString ());
		_ht.Add ("TCOUNT", _totalcount.ToString ());
	}
}
