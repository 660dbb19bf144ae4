/*
 * Adds NAME and the given number, as decimal text, under GOLD.
 */
using System;

[Serializable]
public class SC_ADD_GOLD: PacketWorker
{
	public SC_ADD_GOLD(int _Num)
	{
		_ht.Add ("NAME", "SC_ADD_GOLD");
		_ht.Add ("GOLD", _Num.ToString ());
	}
}
