/// <summary>
/// Defines a money request with NID, GOLD and LV, and a generic failure reply that stores the given
/// pkName and reason strings as they are.
/// </summary>
[System.Serializable]
public class CS_GETMONEY : PacketWorker
{
	public CS_GETMONEY (int s1, int s2, int _lv)
	{
		_ht.Add("NAME", @"CS_GETMONEY");
		_ht.Add("NID", s1.ToString());
		_ht.Add("GOLD", s2.ToString());
        _ht.Add("LV", _lv.ToString());
	}
}

[System.Serializable]
public class SC_FAILPACKET : PacketWorker
{
	public SC_FAILPACKET (string s1, string s2)
	{
		_ht.Add("NAME", @"SC_FAILPACKET");
		_ht.Add("pkName", s1);
		_ht.Add("reason", s2);
	}
}
