/*
 * VENTURE pairs an id, as text, with a MODE string in its own _ht2. SC_HERO_VENTURE adds an
 * ArrayList under HINFO beside NAME.
 */
using System.Collections;
using System;

[Serializable]
public class VENTURE
{
	public Hashtable _ht2 = new Hashtable();
	
	public VENTURE(int s1,string s2)
	{
		_ht2.Add("ID", s1.ToString());
		_ht2.Add("MODE", s2);
	}
}
[Serializable]
public class SC_HERO_VENTURE: PacketWorker
{
	public SC_HERO_VENTURE(ArrayList hInfo)
	{
		_ht.Add ("NAME", "SC_HERO_VENTURE");
		_ht.Add ("HINFO", hInfo);
	}
}
