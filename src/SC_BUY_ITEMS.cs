/*
 * ITEM stores ID, COUNT, TCOUNT and GETTIME as text in _ht2. SC_BUY_ITEMS adds a list under ITEMS
 * plus CR, GOLD and FOOD as text.
 */
using System.Collections;
using System;

[Serializable]
public class ITEM
{
	public Hashtable _ht2 = new Hashtable();

	public ITEM(int _ID, int _COUNT, int _totalcount, long _getTime)
	{
		_ht2.Add("ID", _ID.ToString());
		_ht2.Add("COUNT", _COUNT.ToString());
		_ht2.Add("TCOUNT", _totalcount.ToString());
		_ht2.Add("GETTIME", _getTime.ToString());
	}
}
[Serializable]
public class SC_BUY_ITEMS: PacketWorker
{
	public SC_BUY_ITEMS(ArrayList _listItem,int _CR,int _Gold,int _Food)
	{
		_ht.Add ("NAME", "SC_BUY_ITEMS");
		// Unlike SC_ALL_ITEMS, no COUNT entry is added alongside the list.
		_ht.Add ("ITEMS", _listItem);
		_ht.Add ("CR", _CR.ToString());
		_ht.Add ("GOLD", _Gold.ToString());
		_ht.Add ("FOOD", _Food.ToString());
	}
}
