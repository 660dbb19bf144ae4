/// <summary>
/// Holds two server messages that each carry one integer, CR or BP, stored as a decimal string next
/// to the NAME tag.
/// </summary>
[System.Serializable]
public class SC_ADD_CR : PacketWorker
{
	public SC_ADD_CR (int _CR)
	{
		_ht.Add("NAME", @"SC_ADD_CR");
		_ht.Add("CR", _CR.ToString());
	}
}


[System.Serializable]
public class SC_ADD_BP : PacketWorker
{
	public SC_ADD_BP (int _BP)
	{
		_ht.Add("NAME", @"SC_ADD_BP");
		_ht.Add("BP", _BP.ToString());
	}
}
