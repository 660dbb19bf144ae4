/*
 * Adds NAME and the searched name string, unchanged, under FNAME.
 */
using System;

[Serializable]
public class CS_LOOKFRIEND : PacketWorker
{
	public CS_LOOKFRIEND(string _fName)
	{
		_ht.Add ("NAME", "CS_LOOKFRIEND");
		_ht.Add ("FNAME", _fName);
	}
}
