/// <summary>
/// Defines a VIP purchase request with a TYPE string stored as given, and a server stamina packet
/// carrying one integer.
/// </summary>
[System.Serializable]
public class CS_VIP_PURCHASE : PacketWorker
{
	public CS_VIP_PURCHASE (string type)
	{
		_ht.Add("NAME", @"CS_VIP_PURCHASE");
		_ht.Add("TYPE", type);
	}
}

[System.Serializable]
public class SC_STAMINA : PacketWorker
{
	public SC_STAMINA (int s1)
	{
		_ht.Add("NAME", @"SC_STAMINA");
		_ht.Add("Stamina", s1.ToString());
	}
}
