/*
 * Defines a hero pick request with METHOD, COUNT and a transaction id TID, a reply carrying the
 * HEROS list with its count plus BP and CR, and a failure reply with FAIL.
 */
using System.Collections;

[System.Serializable]
public class CS_HERO_PICK : PacketWorker
{
	public CS_HERO_PICK (string _method, int _count, string _BridaFenTransactionID)
	{
		_ht.Add("NAME", @"CS_HERO_PICK");
		_ht.Add("METHOD", _method.ToString());
		_ht.Add("COUNT", _count.ToString());
        // TID is stored without ToString, so a null id is kept as a null value, whereas a null
        // _method throws at METHOD.
        _ht.Add("TID", _BridaFenTransactionID);
	}
}


[System.Serializable]
public class SC_HERO_PICK : PacketWorker
{
	public SC_HERO_PICK(ArrayList _listHero, int _BP, int _CR, string _method)
    {
		_ht.Add("NAME", @"SC_HERO_PICK");
		_ht.Add("HEROS", _listHero);
		_ht.Add("COUNT", _listHero.Count.ToString());
        _ht.Add("BP", _BP.ToString());
        _ht.Add("CR", _CR.ToString());
        _ht.Add("METHOD", _method.ToString());
	}
}

[System.Serializable]
public class SC_PICK_FAIL : PacketWorker
{
	public SC_PICK_FAIL (string _reason)
    {
		_ht.Add("NAME", @"SC_PICK_FAIL");
		_ht.Add("FAIL", _reason.ToString());
	}
}
