/// <summary>
/// The requests to level gold income and gold capacity send only a NAME tag. The replies return
/// COST plus EARNGOLD or MAXGOLD as decimal strings.
/// </summary>
[System.Serializable]
public class CS_GOLDLVUP : PacketWorker
{
	public CS_GOLDLVUP()
    {
		_ht.Add("NAME", @"CS_GOLDLVUP");
	}
}


[System.Serializable]
public class SC_GOLDLVUP : PacketWorker
{
	public SC_GOLDLVUP (int _cost, int _earngold)
    {
		_ht.Add("NAME", @"SC_GOLDLVUP");
		_ht.Add("COST", _cost.ToString());
		_ht.Add("EARNGOLD", _earngold.ToString());
	}
}

[System.Serializable]
public class CS_GOLD_CAPALVUP : PacketWorker
{
	public CS_GOLD_CAPALVUP()
	{
		_ht.Add("NAME", @"CS_GOLD_CAPALVUP");
	}
}

[System.Serializable]
public class SC_GOLD_CAPALVUP : PacketWorker
{
	public SC_GOLD_CAPALVUP(int _cost, int _maxgold)
	{
		_ht.Add("NAME", @"SC_GOLDLVUP");
		_ht.Add("COST", _cost.ToString());
		_ht.Add("MAXGOLD", _maxgold.ToString());
	}
}
