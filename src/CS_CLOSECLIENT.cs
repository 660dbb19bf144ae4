/// <summary>
/// Request carrying only a NAME tag and the integer KEY as a string.
/// </summary>
[System.Serializable]
public class CS_CLOSECLIENT : PacketWorker
{
	
	public CS_CLOSECLIENT (int _key)
	{
		_ht.Add("NAME", @"CS_CLOSECLIENT");
		_ht.Add("KEY", _key.ToString());
	}
}
