/*
 * Adds SCOUNT, GOLD and CR as decimal text. The result flag goes under the mixed-case key bAble as
 * "True" or "False".
 */
using System;

[Serializable]
public class SC_OPEM_GSLOT: PacketWorker
{
	public SC_OPEM_GSLOT(int _slotcount, int _Gold, int _CR, bool _result)
	{
		_ht.Add ("NAME", "SC_OPEM_GSLOT");
		_ht.Add ("SCOUNT", _slotcount.ToString ());
		_ht.Add ("GOLD", _Gold.ToString ());
		_ht.Add ("CR", _CR.ToString ());
		_ht.Add ("bAble", _result.ToString());
	}
}
