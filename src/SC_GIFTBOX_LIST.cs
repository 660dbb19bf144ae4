/*
 * GIFT stores a key, sender, box id, mail text and time in _ht2, with numbers as text.
 * SC_GIFTBOX_LIST adds an ArrayList under GIFT.
 */
using System.Collections;
using System;

[Serializable]
public class GIFT
{
	public Hashtable _ht2 = new Hashtable();
	public GIFT(int _GiftKey, string _From, int _nBoxId, string _Mail,long time)
	{
		// The gift key goes under GIFT here, whereas SC_GIFT_BOX stores it under KEY.
		_ht2.Add("GIFT", _GiftKey.ToString());
		_ht2.Add("FROM", _From);
		_ht2.Add("BOX", _nBoxId.ToString());
		_ht2.Add("MAIL", _Mail);
		_ht2.Add ("TIME", time.ToString ());
	}
}
[Serializable]
public class SC_GIFTBOX_LIST:PacketWorker
{
	public SC_GIFTBOX_LIST(ArrayList _GIFT)
	{
		_ht.Add("NAME","SC_GIFTBOX_LIST");
		_ht.Add ("GIFT", _GIFT);
	}
}
