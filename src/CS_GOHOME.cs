/// <summary>
/// Request with no payload; its table holds just the NAME tag.
/// </summary>
[System.Serializable]
public class CS_GOHOME : PacketWorker
{
	public CS_GOHOME()
	{
		_ht.Add("NAME", @"CS_GOHOME");
	}
}
