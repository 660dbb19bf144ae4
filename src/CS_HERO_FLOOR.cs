/*
 * Defines packets that place heroes on floors, swap or remove them, and exchange hero details.
 * Floor packets carry Floor and Handle strings. HEROINFO is a plain record whose public _ht2 table
 * holds one hero's fields without a NAME, while SC_HEROINFO sends one hero's core fields directly
 * in its packet table. SC_FLOOR_HEROINFOS wraps an ArrayList with its count and a FINISH flag.
 */
using System.Collections;

[System.Serializable]
public class CS_HERO_FLOOR : PacketWorker
{
	public CS_HERO_FLOOR(int _floor, int _handle )
	{
		_ht.Add("NAME", @"CS_HERO_FLOOR");
		_ht.Add("Floor", _floor.ToString());
        _ht.Add("Handle", _handle.ToString());
	}
}

[System.Serializable]
public class CS_HERO_FLOOR_REPLACE : PacketWorker
{
    /// <summary>
    /// Carries two handles on one floor as Handle1 and Handle2; nothing here requires them to
    /// differ.
    /// </summary>
    public CS_HERO_FLOOR_REPLACE(int _floor, int _handle1, int _handle2)
	{
		_ht.Add("NAME", @"CS_HERO_FLOOR_REPLACE");
		_ht.Add("Floor", _floor.ToString());
        _ht.Add("Handle1", _handle1.ToString());
        _ht.Add("Handle2", _handle2.ToString());
	}
}
[System.Serializable]
public class SC_HERO_FLOOR : PacketWorker
{
	public SC_HERO_FLOOR (int _floor, int _handle)
	{   
		_ht.Add("NAME", @"SC_HERO_FLOOR");
		_ht.Add("Floor", _floor.ToString());
        _ht.Add("Handle", _handle.ToString());
	}
}

[System.Serializable]
public class CS_HERO_FLOOR_POP : PacketWorker
{
	public CS_HERO_FLOOR_POP (int _floor, int _handle)
	{
		_ht.Add("NAME", @"CS_HERO_FLOOR_POP");
		_ht.Add("Floor", _floor.ToString());
        _ht.Add("Handle", _handle.ToString());
	}
}

[System.Serializable]
public class SC_HERO_FLOOR_POP : PacketWorker
{
	public SC_HERO_FLOOR_POP (int _floor, int _handle)
	{
		_ht.Add("NAME", @"SC_HERO_FLOOR_POP");
		_ht.Add("Floor", _floor.ToString());
        _ht.Add("Handle", _handle.ToString());
	}
}

[System.Serializable]
public class HEROINFO
{
   /// <summary>
   /// Created per instance and public, so callers can read it after construction. Adding a key that
   /// is already present throws ArgumentException.
   /// </summary>
   public Hashtable _ht2 = new Hashtable();
   
   /// <summary>
   /// Fills every key SC_HEROINFO uses, plus MAIN and RENT as "True" or "False", LEFT, and FTIME
   /// from a long. The 17 parameters map one to one onto 17 keys.
   /// </summary>
   public HEROINFO(int _Handle, int _id, int _skill, int _skillLV,
       int _UserSkill, int _UserSkillLV, int _Floor, int _Atkslot,
       int _LV,  int _Exp, int _NextExp, 
       int _Limit, long _mMaketime, bool _bMain, bool _bRent,
       int _leftSecond, long _FloorTime)
   {
       _ht2.Add("HANDLE", _Handle.ToString());
	   _ht2.Add("ID", _id.ToString());
	   _ht2.Add("SKILL", _skill.ToString());
	   _ht2.Add("SKLV", _skillLV.ToString());
	   _ht2.Add("USKILL", _UserSkill.ToString());
	   _ht2.Add("USKLV", _UserSkillLV.ToString());
	   _ht2.Add("FLOOR", _Floor.ToString());
	   _ht2.Add("ASLOT", _Atkslot.ToString());
	   _ht2.Add("LV", _LV.ToString());
       // Hashtable string keys are case-sensitive, so NExp and Exp must be matched exactly, unlike
       // the upper-case keys around them.
       _ht2.Add("NExp", _NextExp.ToString());
       _ht2.Add("Exp", _Exp.ToString());
       _ht2.Add("Limit", _Limit.ToString());
       _ht2.Add("TIME", _mMaketime.ToString());
       _ht2.Add("MAIN", _bMain.ToString());
       _ht2.Add("RENT", _bRent.ToString());
       _ht2.Add("LEFT", _leftSecond.ToString());
       _ht2.Add("FTIME", _FloorTime.ToString());
   }
}

[System.Serializable]
public class CS_FLOOR_HEROINFOS : PacketWorker
{
	public CS_FLOOR_HEROINFOS()
	{
		_ht.Add("NAME", @"CS_FLOOR_HEROINFOS");
	}
}
[System.Serializable]
public class SC_FLOOR_HEROINFOS : PacketWorker
{
    public SC_FLOOR_HEROINFOS(ArrayList _listHero, bool _ISFINISH)
	{
		_ht.Add("NAME", @"SC_FLOOR_HEROINFOS");
        _ht.Add("HEROS", _listHero);
		// COUNT comes from the list's Count, giving "0" for an empty list. FINISH is "True" or
		// "False".
		_ht.Add("COUNT", _listHero.Count.ToString());
        _ht.Add("FINISH", _ISFINISH.ToString());
	}
}
[System.Serializable]
public class SC_HEROINFO : PacketWorker
{
	/// <summary>
	/// Sends one hero in the packet table itself, beside NAME, with no MAIN, RENT, LEFT or FTIME
	/// entries.
	/// </summary>
	public SC_HEROINFO(int _Handle, int _id, int _skill, int _skillLV, 
        int _UserSkill,int _UserSkillLV,
        int _Floor, int _Atkslot,
        int _LV, int _Exp, int _NextExp,
        int _mLimit, long _mMaketime)
	{
		_ht.Add("NAME", @"SC_HEROINFO");
        _ht.Add("HANDLE", _Handle.ToString());
		_ht.Add("ID", _id.ToString());
		_ht.Add("SKILL", _skill.ToString());
		_ht.Add("SKLV", _skillLV.ToString());
		_ht.Add("USKILL", _UserSkill.ToString());
		_ht.Add("USKLV", _UserSkillLV.ToString());
		_ht.Add("FLOOR", _Floor.ToString());
		_ht.Add("ASLOT", _Atkslot.ToString());
		_ht.Add("LV", _LV.ToString());
        _ht.Add("Exp", _Exp.ToString());
        _ht.Add("NExp", _NextExp.ToString());
        _ht.Add("Limit", _mLimit.ToString());
        _ht.Add("TIME", _mMaketime.ToString());
	}
}
