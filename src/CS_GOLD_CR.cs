/*
 * Adds NAME and the gold amount, as decimal text, under GOLD.
 */
using System;

[Serializable]
public class CS_GOLD_CR : PacketWorker
{
	public CS_GOLD_CR(int _gold)
	{
		_ht.Add ("NAME", "CS_GOLD_CR");
		_ht.Add ("GOLD", _gold.ToString ());
	}
}
