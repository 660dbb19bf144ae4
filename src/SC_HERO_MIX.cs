/*
 * Repeats CS_HERO_MIX's Handle1–Handle3, LUCK and PRE keys as decimal text. It also adds the given
 * ArrayList under HINFO, unconverted.
 */
using System;
using System.Collections;

[Serializable]
public class SC_HERO_MIX: PacketWorker
{
	public SC_HERO_MIX(ArrayList hInfo,int _handle1,int _handle2,int _handle3,int _LUCK,int _Preserve)
	{
		_ht.Add("NAME", "SC_HERO_MIX");
		_ht.Add("HINFO", hInfo);
		_ht.Add("Handle1", _handle1.ToString());
		_ht.Add("Handle2", _handle2.ToString());
		_ht.Add("Handle3", _handle3.ToString());
		_ht.Add("LUCK", _LUCK.ToString());
		_ht.Add("PRE", _Preserve.ToString());
	}
}
