/*
 * Uses the same GINFO list layout as SC_GEAR_ITEM under a different NAME.
 */
using System.Collections;
using System;

[Serializable]
public class SC_GEAR_VENTURE: PacketWorker
{
	public SC_GEAR_VENTURE(ArrayList gInfo)
	{
		_ht.Add ("NAME", "SC_GEAR_VENTURE");
		_ht.Add ("GINFO", gInfo);
	}
}
