/// <summary>
/// Defines requests to feed food to a hero and to raise one hero's skill using another hero as
/// material, plus their replies. The replies report HEXP, NEXP, HLV and BUP, or SKLV and BSKSUCC,
/// together with FOOD. The flags become "True" or "False".
/// </summary>
[System.Serializable]
public class CS_FOOD_EXP : PacketWorker
{
    public CS_FOOD_EXP(int Handle, int s1)
	{
		_ht.Add("NAME", @"CS_FOOD_EXP");
        _ht.Add("HANDLE", Handle.ToString());
		_ht.Add("FOOD", s1.ToString());
	}
}

[System.Serializable]
public class SC_HERO_EXP : PacketWorker
{
	public SC_HERO_EXP (int HANDEL, int HEXP, int NEXP, int HLV, bool BUP, int _food)
	{
		_ht.Add("NAME", @"SC_HERO_EXP");
        // The HANDEL parameter fills the HANDLE key, the same key CS_FOOD_EXP uses.
        _ht.Add("HANDLE", HANDEL.ToString());
        _ht.Add("HEXP", HEXP.ToString());
        _ht.Add("NEXP", NEXP.ToString());
        _ht.Add("HLV", HLV.ToString());
        _ht.Add("BUP", BUP.ToString());
        _ht.Add("FOOD", _food.ToString());
	}
}

[System.Serializable]
public class CS_HEROSKILLUP : PacketWorker
{
    public CS_HEROSKILLUP(int _targetHandle, int _materialHandle)
	{
		_ht.Add("NAME", @"CS_HEROSKILLUP");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("MHANDLE", _materialHandle.ToString());
	}
}

public class SC_HEROSKILLUP : PacketWorker
{
	public SC_HEROSKILLUP (int _targetHandle, int _Sklv, int _materialHandle, bool _bSkSucc, int _Food)
    {
		_ht.Add("NAME", @"SC_HEROSKILLUP");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("SKLV", _Sklv.ToString());
        _ht.Add("MHANDLE", _materialHandle.ToString());
        _ht.Add("BSKSUCC", _bSkSucc.ToString());
        _ht.Add("FOOD", _Food.ToString());
	}
}
