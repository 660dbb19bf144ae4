/*
 * Adds CR, FOOD and TFOOD after NAME, each integer converted to decimal text.
 */
using System;

[Serializable]
public class SC_FOOD_CR : PacketWorker
{
	public SC_FOOD_CR(int _CR, int _food, int _tfood)
	{
		_ht.Add ("NAME", "SC_FOOD_CR");
		_ht.Add ("CR", _CR.ToString ());
		_ht.Add ("FOOD", _food.ToString ());
		_ht.Add ("TFOOD", _tfood.ToString ());
	}
}
