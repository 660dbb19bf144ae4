/*
 * Packs nine inputs under RKEY, KEY, LV, RP, GOLD, FOOD, PNAME, FKEY and FHERO, each converted to
 * text. The helper handle goes under FHERO.
 */
using System;

[Serializable]
public class CS_REVENGE_START: PacketWorker
{
	public CS_REVENGE_START(int _REVENGEkey,int _key,int _lv,
	                        int _RP,int _Gold,int _Food, 
	                        string _name, int _friendKey, int _HelperHandle)
	{
		_ht.Add ("NAME", "CS_REVENGE_START");
		_ht.Add ("RKEY", _REVENGEkey.ToString ());
		_ht.Add ("KEY", _key.ToString ());
		_ht.Add ("LV", _lv.ToString ());
		_ht.Add ("RP", _RP.ToString ());
		_ht.Add ("GOLD", _Gold.ToString ());
		_ht.Add ("FOOD", _Food.ToString ());
		// ToString is called on the name string itself, so a null _name throws
		// NullReferenceException here rather than being stored.
		_ht.Add ("PNAME", _name.ToString ());
		_ht.Add ("FKEY", _friendKey.ToString ());
		_ht.Add ("FHERO", _HelperHandle.ToString ());
	}
}
