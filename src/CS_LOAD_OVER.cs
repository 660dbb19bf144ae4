/*
 * Builds a CS_LOAD_OVER record holding the double time as LoadLong.
 */
using System;

[Serializable]
public class CS_LOAD_OVER : PacketWorker
{
	public CS_LOAD_OVER(double time)
	{
		this.addName("CS_LOAD_OVER");
		
		@add("LoadLong", time.ToString());
	}
}
