/*
 * Adds NAME and the hero handle, converted to text, under HANDLE.
 */
using System;

[Serializable]
public class CS_FRIENDHERO : PacketWorker
{
	public CS_FRIENDHERO(int _HeroHandle)
	{
		_ht.Add ("NAME", "CS_FRIENDHERO");
		_ht.Add ("HANDLE", _HeroHandle.ToString ());
	}
}
