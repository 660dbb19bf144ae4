/*
 * Adds NAME and the given number, as decimal text, under FOOD.
 */
using System;

[Serializable]
public class SC_ADD_FOOD: PacketWorker
{
	public SC_ADD_FOOD(int _Num)
	{
		_ht.Add ("NAME", "SC_ADD_FOOD");
		_ht.Add ("FOOD", _Num.ToString ());
	}
}
