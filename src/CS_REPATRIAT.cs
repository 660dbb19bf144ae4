/*
 * Sends broken gear reports either in bulk, as an ArrayList under GINFO with the player key as
 * PLAYER, or one gear at a time. BROKEN_GEAR is a record with Floor, Handle and OVER in its own
 * public _ht2, matching the keys of the single CS_BROKEN_GEAR packet.
 */
using System.Collections;

[System.Serializable]
public class CS_BROKEN_GEARS : PacketWorker
{
    public CS_BROKEN_GEARS(int _key, ArrayList _gearinfos)
	{
		_ht.Add("NAME", @"CS_BROKEN_GEARS");
		_ht.Add("PLAYER", _key.ToString());
		_ht.Add("GINFO", _gearinfos);
	}
}

[System.Serializable]
public class BROKEN_GEAR
{
	public Hashtable _ht2 = new Hashtable();
    public BROKEN_GEAR(int _floor, int _handle, int _OverHeat)
	{
		_ht2.Add("Floor", _floor.ToString());
        _ht2.Add("Handle", _handle.ToString());
        _ht2.Add("OVER", _OverHeat.ToString());
	}
}

[System.Serializable]
public class CS_BROKEN_GEAR : PacketWorker
{
    public CS_BROKEN_GEAR(int _key, int _floor, int _handle, int _OverHeat)
	{
        _ht.Add("NAME", @"CS_BROKEN_GEAR");
		_ht.Add("PLAYER", _key.ToString());
        _ht.Add("Floor", _floor.ToString());
		_ht.Add("Handle", _handle.ToString());
        _ht.Add("OVER", _OverHeat.ToString());
	}
}
