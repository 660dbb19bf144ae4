/// <summary>
/// Defines a gear enchant request and its success and failure replies. The request names a target
/// gear, a material gear, and item IDs with a count. Both replies report the two gear handles,
/// ENCHANT, GOLD, FOOD and USEITEM as strings under identical keys, and they differ only in NAME.
/// </summary>
[System.Serializable]
public class CS_GEAR_ENCHANT : PacketWorker
{
    public CS_GEAR_ENCHANT(int _TGearHandle, int _MGearHandle, int _RitemID, int _RitemCount, int _MitemID)
	{
		_ht.Add("NAME", @"CS_GEAR_ENCHANT");
		_ht.Add("TGEAR", _TGearHandle.ToString());
		_ht.Add("MGEAR", _MGearHandle.ToString());
		_ht.Add("RITEMID", _RitemID.ToString());
        _ht.Add("RITEMCOUNT", _RitemCount.ToString());
        _ht.Add("MITEMID", _MitemID.ToString());
	}
}

[System.Serializable]
public class SC_GEAR_ENCHANT : PacketWorker
{
	public SC_GEAR_ENCHANT (int _TGearHandle, int _MGearHandle, int _gold, int _food, int _enchant, bool _useMItem)
	{
		_ht.Add("NAME", @"SC_GEAR_ENCHANT");
		_ht.Add("TGEAR", _TGearHandle.ToString());
		_ht.Add("MGEAR", _MGearHandle.ToString());
        _ht.Add("ENCHANT", _enchant.ToString());
		_ht.Add("GOLD", _gold.ToString());
		_ht.Add("FOOD", _food.ToString());
        // USEITEM is "True" or "False" from bool.ToString, not "1" or "0".
        _ht.Add("USEITEM", _useMItem.ToString());
	}
}



[System.Serializable]
public class SC_GEAR_ENCHANT_FAIL : PacketWorker
{
    public SC_GEAR_ENCHANT_FAIL(int _TGearHandle, int _MGearHandle, int _gold, int _food, int _enchant, bool _useMItem)
	{
		_ht.Add("NAME", @"SC_GEAR_ENCHANT_FAIL");
		_ht.Add("TGEAR", _TGearHandle.ToString());
		_ht.Add("MGEAR", _MGearHandle.ToString());
        _ht.Add("ENCHANT", _enchant.ToString());
		_ht.Add("GOLD", _gold.ToString());
		_ht.Add("FOOD", _food.ToString());
        _ht.Add("USEITEM", _useMItem.ToString());
	}
}
