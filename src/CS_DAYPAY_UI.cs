/// <summary>
/// Fieldless request: its table holds only the NAME tag, and the class carries no Serializable
/// attribute.
/// </summary>
public class CS_DAYPAY_UI : PacketWorker
{
	public CS_DAYPAY_UI()
	{
		_ht.Add("NAME", @"CS_DAYPAY_UI");
	}
}
