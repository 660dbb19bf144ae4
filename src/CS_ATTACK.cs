/*
 * Defines packets for the attack flow: requests to attack, start, end and report a result, and
 * replies that carry resources, hero lists, and floor or gear lists. Each class adds a NAME entry
 * and its fields to the inherited _ht. Integers and booleans become strings, while ArrayList and
 * Hashtable payloads are stored as the objects themselves.
 */
using System.Collections;

[System.Serializable]
public class CS_ATTACK_OTHER : PacketWorker
{
	public CS_ATTACK_OTHER (bool bFree)
	{
		_ht.Add("NAME", @"CS_ATTACK_OTHER");
        _ht.Add("FREE", bFree.ToString());
	}
}

[System.Serializable]
public class SC_ATTACK_OTHER : PacketWorker
{
	public SC_ATTACK_OTHER (int _Gold, int _Food, bool _bAble, string _reason)
	{
		_ht.Add("NAME", @"SC_ATTACK_OTHER");
		_ht.Add("GOLD", _Gold.ToString());
		_ht.Add("FOOD", _Food.ToString());
        _ht.Add("ABLE", _bAble.ToString());
        _ht.Add("REASON", _reason);
	}
}

[System.Serializable]
public class CS_ATTACK_START : PacketWorker
{
    public CS_ATTACK_START(int _key, int _friendKey, int _HelperHandle, bool isRobot)
	{
		_ht.Add("NAME", @"CS_ATTACK_START");
        _ht.Add("KEY", _key.ToString());
        _ht.Add("FKEY", _friendKey.ToString());
		_ht.Add("FHERO", _HelperHandle.ToString());
        // The other flags here become "True" or "False" through bool.ToString, but ROBOT is sent
        // as "1" or "0", so a reader must parse it differently.
        _ht.Add("ROBOT", isRobot ? "1" : "0");
	}
}

[System.Serializable]
public class CS_ATTACK_START_GEAR : PacketWorker
{
    public CS_ATTACK_START_GEAR()
	{
		_ht.Add("NAME", @"CS_ATTACK_START_GEAR");
	}
}

[System.Serializable]
public class CS_DHERO : PacketWorker
{
	public CS_DHERO()
	{
		_ht.Add("NAME", @"CS_DHERO");
	}
}

[System.Serializable]
public class SC_DHEROINFOS : PacketWorker
{
	public SC_DHEROINFOS(ArrayList _listHero, bool _ISFINISH)
	{
		_ht.Add("NAME", @"SC_DHEROINFOS");
        _ht.Add("HEROS", _listHero);
		// COUNT is read from the list after HEROS is added, so three heroes give "3". A null list
		// is first stored under HEROS and then throws NullReferenceException here.
		_ht.Add("COUNT", _listHero.Count.ToString());
        _ht.Add("FINISH", _ISFINISH.ToString());
	}
}

[System.Serializable]
public class CS_ATTACK_END : PacketWorker
{
	public CS_ATTACK_END (int s1)
    {
        _ht.Add("NAME", @"CS_ATTACK_END");
		_ht.Add("KEY", s1.ToString());
	}
}

[System.Serializable]
public class CS_ATTACK_RESULT : PacketWorker
{
	public CS_ATTACK_RESULT (int _floor, Hashtable _log)
	{
		_ht.Add("NAME", @"CS_ATTACK_RESULT");
		_ht.Add("FLOOR", _floor.ToString());
        // The Hashtable is stored by reference, so changes the caller makes to _log after
        // construction appear in this packet.
        _ht.Add("LOG", _log);
	}
}

[System.Serializable]
public class CS_DFLOORINFOS : PacketWorker
{
	public CS_DFLOORINFOS()
	{
		_ht.Add("NAME", @"CS_DFLOORINFOS");
	}
}

[System.Serializable]
public class SC_DFLOORINFOS : PacketWorker
{
	public SC_DFLOORINFOS(ArrayList listFloor, int s1)
	{
		_ht.Add("NAME", @"SC_DFLOORINFOS");
		_ht.Add("COUNT", listFloor.Count.ToString());
		_ht.Add("GEARCOUNT", s1.ToString());
		_ht.Add("FLOORINFO", listFloor);
	}
}

[System.Serializable]
public class SC_DGEARINFOS : PacketWorker
{
	public SC_DGEARINFOS (int s1, int s2, ArrayList s3)
	{
		_ht.Add("NAME", @"SC_DGEARINFOS");
		_ht.Add("Floor", s1.ToString());
		// COUNT here comes from the s2 argument rather than from s3.Count, so nothing in this
		// constructor makes the two agree.
		_ht.Add("COUNT", s2.ToString());
		_ht.Add("GINFO", s3);
	}
}
