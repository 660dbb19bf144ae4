/// <summary>
/// Attack outcome packet with GOLD, FOOD, RP and BP as decimal strings and WIN as "True" or
/// "False".
/// </summary>
[System.Serializable]
public class SC_ATTACK_RESULT : PacketWorker
{
	public SC_ATTACK_RESULT (int _gold, int _food, int _RP, int _BP, bool _bWin)
	{
		_ht.Add("NAME", @"SC_ATTACK_RESULT");
		_ht.Add("GOLD", _gold.ToString());
		_ht.Add("FOOD", _food.ToString());
		_ht.Add("RP", _RP.ToString());
        _ht.Add("BP", _BP.ToString());
        _ht.Add("WIN", _bWin.ToString());
	}
}
