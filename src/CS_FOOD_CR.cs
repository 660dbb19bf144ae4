/*
 * Adds NAME and the food amount, as decimal text, under FOOD.
 */
using System;

[Serializable]
public class CS_FOOD_CR : PacketWorker
{
	public CS_FOOD_CR(int _food)
	{
		_ht.Add ("NAME", "CS_FOOD_CR");
		_ht.Add ("FOOD", _food.ToString ());
	}
}
