/*
 * Uses the same ITEMID and COUNT layout as CS_USE_ITEM. Only the NAME value, CS_USE_ITEM_PART,
 * differs.
 */
using System;

[Serializable]
public class CS_USE_ITEM_PART: PacketWorker
{
	public CS_USE_ITEM_PART(int _Itemid,int _count)
	{
		_ht.Add ("NAME", "CS_USE_ITEM_PART");
		_ht.Add ("ITEMID", _Itemid.ToString ());
		_ht.Add ("COUNT", _count.ToString ());
	}
}
