/*
 * Constructor adds only a NAME entry, GC_DUPPLAYER, and takes no parameters.
 */
using System;

[Serializable]
public class GC_DUPPLAYER: PacketWorker
{
	public GC_DUPPLAYER ()
	{
		_ht.Add ("NAME", "GC_DUPPLAYER");
	}
}
