/*
 * Adds ITEMID and COUNT like SC_USE_ITEM, plus RID, all as decimal text after NAME.
 */
using System;

[Serializable]
public class SC_MREWARD_ITEM: PacketWorker
{
	public SC_MREWARD_ITEM(int _Itemid,int _count, int _RID)
	{
		_ht.Add ("NAME", "SC_MREWARD_ITEM");
		_ht.Add ("ITEMID", _Itemid.ToString ());
		_ht.Add ("COUNT", _count.ToString ());
		_ht.Add("RID", _RID.ToString());
	}
}
