/*
 * Adds NAME, the item id under ITEMID and the count under COUNT, as decimal text.
 */
using System;

[Serializable]
public class CS_USE_ITEM: PacketWorker
{
	public CS_USE_ITEM(int _Itemid,int _count)
	{
		_ht.Add ("NAME", "CS_USE_ITEM");
		_ht.Add ("ITEMID", _Itemid.ToString ());
		_ht.Add ("COUNT", _count.ToString ());
	}
}
