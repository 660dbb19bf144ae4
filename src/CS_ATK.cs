/// <summary>
/// Defines insert and pop requests, with their replies, for a position keyed by HANDLE and POS.
/// Every packet stores its values as strings in the inherited _ht, and the replies add a REASON.
/// </summary>
[System.Serializable]
public class CS_ATK_INSERT : PacketWorker
{
	public CS_ATK_INSERT (int _Handle, int _pos)
	{
		_ht.Add("NAME", @"CS_ATK_INSERT");
		_ht.Add("HANDLE", _Handle.ToString());
		_ht.Add("POS", _pos.ToString());
	}
}


[System.Serializable]
public class SC_ATK_INSERT : PacketWorker
{
	public SC_ATK_INSERT (int _Handle, int _pos, string _reason)
	{
		_ht.Add("NAME", @"SC_ATK_INSERT");
		_ht.Add("HANDLE", _Handle.ToString());
		_ht.Add("POS", _pos.ToString());
		// _reason.ToString() throws NullReferenceException when _reason is null, so every reply
		// needs a real string, even an empty one.
		_ht.Add("REASON", _reason.ToString());
	}
}

[System.Serializable]
public class CS_ATK_POP : PacketWorker
{
	public CS_ATK_POP (int _Handle, int _pos)
	{
		_ht.Add("NAME", @"CS_ATK_POP");
		_ht.Add("HANDLE", _Handle.ToString());
		_ht.Add("POS", _pos.ToString());
	}
}


[System.Serializable]
public class SC_ATK_POP : PacketWorker
{
	public SC_ATK_POP (int _Handle, int _pos, string _reason)
	{
		_ht.Add("NAME", @"SC_ATK_POP");
		_ht.Add("HANDLE", _Handle.ToString());
		_ht.Add("POS", _pos.ToString());
		_ht.Add("REASON", _reason.ToString());
	}
}
