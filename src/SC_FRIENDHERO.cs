/*
 * Adds hero fields under ID, LV, SKLV, Limit, SKILL and Grade. Grade stays a string and the rest
 * become text. Key casing is mixed.
 */
using System;

[Serializable]
public class SC_FRIENDHERO : PacketWorker
{	
	public SC_FRIENDHERO(int _id,string _grade,int _skill,int _LV,int _Limit,int _sklv)
	{
		_ht.Add("NAME", "SC_FRIENDHERO");
		_ht.Add("ID", _id.ToString());
		_ht.Add("LV", _LV.ToString());
		_ht.Add("SKLV", _sklv.ToString());
		_ht.Add("Limit", _Limit.ToString());
		_ht.Add("SKILL", _skill.ToString());
		_ht.Add("Grade", _grade);
	}
}
