/*
 * Sends three hero handles as Handle1–Handle3 with LUCK and PRE, each as decimal text. SC_HERO_MIX
 * repeats the same five keys.
 */
using System;

[Serializable]
public class CS_HERO_MIX: PacketWorker
{
	public CS_HERO_MIX(int _handle1,int _handle2,int _handle3,int _LUCK,int _Preserve)
	{
		_ht.Add("NAME", "CS_HERO_MIX");
		_ht.Add("Handle1", _handle1.ToString());
		_ht.Add("Handle2", _handle2.ToString());
		_ht.Add("Handle3", _handle3.ToString());
		_ht.Add("LUCK", _LUCK.ToString());
		_ht.Add("PRE", _Preserve.ToString());
	}
}
