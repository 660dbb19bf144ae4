/*
 * Adds NAME, the FROM and MAIL strings unchanged, and the box id as text under BOX.
 */
using System;

[Serializable]
public class CS_GIFT_BOX: PacketWorker
{
	public CS_GIFT_BOX(string _From, int _nBoxId,string _Mail)
	{
		_ht.Add ("NAME", "CS_GIFT_BOX");
		_ht.Add ("FROM", _From);
		_ht.Add ("BOX", _nBoxId.ToString ());
		_ht.Add ("MAIL", _Mail);
	}
}
