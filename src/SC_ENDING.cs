/*
 * Ending packet holding the given ArrayList under LIST by reference, and CRBONUS as a string.
 */
using System.Collections;

[System.Serializable]
public class SC_ENDING : PacketWorker
{
	public SC_ENDING (ArrayList _list,int _CrBonus)
	{   
		_ht.Add("NAME", @"SC_ENDING");
		_ht.Add("LIST", _list);
        _ht.Add("CRBONUS", _CrBonus.ToString());
	}
}
