/*
 * Adds eleven values after NAME, each converted to text: RKEY, KEY, LV, RP, GOLD, FOOD, RNAME, UR,
 * SR, R and N.
 */
using System;

[Serializable]
public class SC_REVENGE_INFO: PacketWorker
{
	public SC_REVENGE_INFO(int _key,int _REVENGEkey,int _lv,
	                       int _RP, int _Gold, int _Food, 
	                       string _name,
	                       int _UR, int _SR, int _R, int _N)
	{
		_ht.Add ("NAME", "SC_REVENGE_INFO");
		// The parameters arrive as _key then _REVENGEkey, the reverse of CS_REVENGE_START's order.
		// Callers must therefore pass the plain key first.
		_ht.Add ("RKEY", _REVENGEkey.ToString ());
		_ht.Add ("KEY", _key.ToString ());
		_ht.Add ("LV", _lv.ToString ());
		_ht.Add ("RP", _RP.ToString ());
		_ht.Add ("GOLD", _Gold.ToString ());
		_ht.Add ("FOOD", _Food.ToString ());
		// The name goes under RNAME rather than PNAME. ToString on a null name throws
		// NullReferenceException.
		_ht.Add ("RNAME", _name.ToString ());
		_ht.Add ("UR", _UR.ToString());
		_ht.Add ("SR", _SR.ToString());
		_ht.Add ("R", _R.ToString());
		_ht.Add ("N", _N.ToString());
	}
}
