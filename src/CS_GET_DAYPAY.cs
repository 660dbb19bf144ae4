/// <summary>
/// Adds NAME and the integer id, as decimal text, under the PID key.
/// </summary>
public class CS_GET_DAYPAY : PacketWorker
{
	public CS_GET_DAYPAY (int _giftstringID)
	{
		_ht.Add("NAME","CS_GET_DAYPAY");
		_ht.Add("PID",_giftstringID.ToString());
	}
}
