/*
 * Adds NAME and the given ArrayList, unconverted, under GINFO.
 */
using System.Collections;
using System;

[Serializable]
public class SC_GEAR_ITEM: PacketWorker
{
	public SC_GEAR_ITEM(ArrayList gInfo)
	{
		_ht.Add ("NAME", "SC_GEAR_ITEM");
		_ht.Add ("GINFO", gInfo);
	}
}
