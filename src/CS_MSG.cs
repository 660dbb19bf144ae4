/*
 * Defines a server text message, an acting-power value, and a request and reply for a venture list
 * keyed by CH. The reply stores the given list as is under VENTURE and its size as COUNT.
 */
using System.Collections;

[System.Serializable]
public class SC_MSG : PacketWorker
{
	public SC_MSG (string s1)
	{
		_ht.Add("NAME", @"SC_MSG");
		_ht.Add("msg", s1);
	}
}

[System.Serializable]
public class SC_ACTINGPOWER : PacketWorker
{
	public SC_ACTINGPOWER (int s1)
	{
		_ht.Add("NAME", @"SC_ACTINGPOWER");
		_ht.Add("ActingPower", s1.ToString());
	}
}

[System.Serializable]
public class CS_SUCC_VENTURELIST : PacketWorker
{
	public CS_SUCC_VENTURELIST (int _ch)
	{
		_ht.Add("NAME", @"CS_SUCC_VENTURELIST");
        _ht.Add("CH", _ch.ToString());
	}
}
[System.Serializable]
public class SC_SUCC_VENTURELIST : PacketWorker
{
	public SC_SUCC_VENTURELIST (ArrayList s1, int _ch)
	{
		_ht.Add("NAME", @"SC_SUCC_VENTURELIST");
		_ht.Add("COUNT", s1.Count.ToString());
		_ht.Add("VENTURE", s1);
        _ht.Add("CH", _ch.ToString());
	}
}
