/// <summary>
/// Builds the request and reply for an attack-permission check: each constructor fills the
/// inherited _ht table with a NAME tag and string fields, and both packets carry MODE.
/// </summary>
[System.Serializable]
public class CS_ABLE_ATTACK : PacketWorker
{
	public CS_ABLE_ATTACK (string _mode, int _key)
	{
		_ht.Add("NAME", @"CS_ABLE_ATTACK");
		_ht.Add("MODE", _mode);
        _ht.Add("KEY", _key.ToString());
	}
}

[System.Serializable]
public class SC_ABLE_ATTACK : PacketWorker
{
	public SC_ABLE_ATTACK (int _Stamina, bool bAble, string _reason, string _mode)
	{
		_ht.Add("NAME", @"SC_ABLE_ATTACK");
		_ht.Add("Stamina", _Stamina.ToString());
		_ht.Add("SUCC", bAble.ToString());
		_ht.Add("REASON", _reason.ToString());
        _ht.Add("MODE", _mode);
	}
}
