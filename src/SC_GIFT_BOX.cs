/*
 * Carries the same fields as one GIFT entry but adds them to _ht, with the gift key under KEY.
 */
using System;

[Serializable]
public class SC_GIFT_BOX: PacketWorker
{
	public SC_GIFT_BOX(int _GiftKey, string _From, int _nBoxId,string _Mail,long _time)
	{
		_ht.Add ("NAME", "SC_GIFT_BOX");
		_ht.Add ("KEY", _GiftKey.ToString());
		_ht.Add ("FROM", _From);
		_ht.Add ("BOX", _nBoxId.ToString ());
		_ht.Add ("MAIL", _Mail);
		_ht.Add ("TIME", _time.ToString ());
	}
}
