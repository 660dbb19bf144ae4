/*
 * Defines the defender list packet. Each DEFENDER record keeps one player's KEY, LV, RP, GOLD,
 * FOOD, NAME, six counts from HUR to N, and VIP as strings in _ht2. SC_DEFENDER sends the
 * ArrayList it is given under DINFO, with no COUNT.
 */
using System.Collections;

[System.Serializable]
class DEFENDER
{
    public Hashtable _ht2 = new Hashtable();
    public DEFENDER(int _key, int _lv, 
        int _RP, int _Gold, int _Food, string _name,
        int _HUR, int _UR, int _HSR, int _SR, int _R, int _N,
        int _VipLv)
    {
        _ht2.Add("KEY", _key.ToString());
        _ht2.Add("LV", _lv.ToString());
        _ht2.Add("RP", _RP.ToString());
        _ht2.Add("GOLD", _Gold.ToString());
        _ht2.Add("FOOD", _Food.ToString());
        _ht2.Add("NAME", _name.ToString());
        _ht2.Add("HUR", _HUR.ToString());
        _ht2.Add("UR", _UR.ToString());
        _ht2.Add("HSR", _HSR.ToString());
        _ht2.Add("SR", _SR.ToString());
        _ht2.Add("R", _R.ToString());
        _ht2.Add("N", _N.ToString());
        _ht2.Add("VIP", _VipLv.ToString());
    }
}
[System.Serializable]
public class SC_DEFENDER : PacketWorker
{
	public SC_DEFENDER(ArrayList _listDinfo)
    {
		_ht.Add("NAME", @"SC_DEFENDER");
		_ht.Add("DINFO", _listDinfo);
	}
}
