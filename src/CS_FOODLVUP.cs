/// <summary>
/// The requests to level food income and food capacity carry only a NAME tag. Their replies return
/// COST plus EARNFOOD or MAXFOOD, each as a decimal string.
/// </summary>
[System.Serializable]
public class CS_FOODLVUP : PacketWorker
{
	public CS_FOODLVUP()
    {
		_ht.Add("NAME", @"CS_FOODLVUP");
	}
}


[System.Serializable]
public class SC_FOODLVUP : PacketWorker
{
	public SC_FOODLVUP (int _cost, int _earnfood)
    {
		_ht.Add("NAME", @"SC_FOODLVUP");
		_ht.Add("COST", _cost.ToString());
		_ht.Add("EARNFOOD", _earnfood.ToString());
	}
}

[System.Serializable]
public class CS_FOOD_CAPALVUP : PacketWorker
{
	public CS_FOOD_CAPALVUP()
	{
		_ht.Add("NAME", @"CS_FOOD_CAPALVUP");
	}
}


[System.Serializable]
public class SC_FOOD_CAPALVUP : PacketWorker
{
	public SC_FOOD_CAPALVUP(int _cost, int _maxfood)
	{
		_ht.Add("NAME", @"SC_FOOD_CAPALVUP");
		_ht.Add("COST", _cost.ToString());
		_ht.Add("MAXFOOD", _maxfood.ToString());
	}
}
