/*
 * Adds CR, GOLD and TGOLD as decimal text after NAME, matching SC_FOOD_CR's layout.
 */
using System;

[Serializable]
public class SC_GOLD_CR : PacketWorker
{
	public SC_GOLD_CR(int _CR, int _gold, int _tgold)
	{
		_ht.Add ("NAME", "SC_GOLD_CR");
		_ht.Add ("CR", _CR.ToString ());
		_ht.Add ("GOLD", _gold.ToString ());
		_ht.Add ("TGOLD", _tgold.ToString ());
	}
}
