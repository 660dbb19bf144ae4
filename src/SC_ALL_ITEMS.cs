/*
 * ITEMINFO stores an id, a count and GETTIME as text in _ht2. SC_ALL_ITEMS adds a list under ITEMS
 * and its size under COUNT.
 */
using System.Collections;
using System;

[Serializable]
public class ITEMINFO
{
	public Hashtable _ht2 = new Hashtable();

	public ITEMINFO(int _ID, int _COUNT, long _getTime)
	{
		_ht2.Add("ID", _ID.ToString());
		_ht2.Add("COUNT", _COUNT.ToString());
		_ht2.Add("GETTIME", _getTime.ToString());
	}
}
[Serializable]
public class SC_ALL_ITEMS: PacketWorker
{
	public SC_ALL_ITEMS(ArrayList _listItem)
	{
		_ht.Add ("NAME", "SC_ALL_ITEMS");
		_ht.Add ("ITEMS", _listItem);
		// A null _listItem throws when Count is read. An empty list yields COUNT "0".
		_ht.Add ("COUNT", _listItem.Count.ToString());
	}
}
