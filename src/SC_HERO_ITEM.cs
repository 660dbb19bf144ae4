/*
 * Adds NAME and the given ArrayList, unconverted, under HINFO.
 */
using System;
using System.Collections;

[Serializable]
public class SC_HERO_ITEM: PacketWorker
{
	public SC_HERO_ITEM(ArrayList hInfo)
	{
		_ht.Add ("NAME", "SC_HERO_ITEM");
		_ht.Add ("HINFO", hInfo);
	}
}
