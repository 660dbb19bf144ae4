/*
 * Defines game network messages. Each PacketWorker subclass fills the inherited _ht table in its
 * constructor: first a NAME entry equal to its own class name, then its fields, with numbers and
 * flags turned into strings by ToString and lists or nested tables stored as they are. The CS_ and
 * SC_ prefixes pair up requests and replies by name, such as CS_GEARMIX and SC_GEARMIX, but no
 * code here links the two. MONSTER, RANK, PVERANK, REWARD, RHERO and MASTERRY_INFO do not derive
 * from PacketWorker; each builds its own public _ht2 table the same way. No class here reads its
 * table back or keeps any other state.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class  SC_HERATBEAT :PacketWorker
{
	public SC_HERATBEAT()
	{
		// Hashtable.Add throws ArgumentException when the key is already present, so every key in
		// these constructors can be added only once per table. A repeated key raises an error
		// instead of overwriting the old value.
		_ht.Add( "NAME", "SC_HERATBEAT" );
	}
}

[System.Serializable]
public class  CS_HERATBEAT :PacketWorker
{
	public CS_HERATBEAT()
	{
		// This has the same single-key shape as SC_HERATBEAT, so the NAME string is the only thing
		// that tells the two apart.
		_ht.Add( "NAME", "CS_HERATBEAT" );
	}
}

[System.Serializable]
public class  CS_BACKGROUND :PacketWorker
{
	public CS_BACKGROUND( bool _bBack )
	{
		_ht.Add( "NAME", "CS_BACKGROUND" );
		// bool.ToString gives "True" or "False" with a capital letter, so BACK carries one of
		// those two words, not a digit.
		_ht.Add( "BACK", _bBack.ToString() );
	}
}

[System.Serializable]
public class SC_ASYNCGF :PacketWorker
{
	public SC_ASYNCGF( int s1, int s2, int s3, int s4 )
	{
		// The ints are mapped by position: s1 to GOLD, s2 to FOOD, s3 to Stamina and s4 to
		// ActingPower. For example, (100, 50, 3, 7) gives GOLD "100" and ActingPower "7".
		// Hashtable keys are case-sensitive by default, so Stamina and ActingPower must be looked
		// up with this exact casing.
		_ht.Add( "NAME", "SC_ASYNCGF" );
		_ht.Add( "GOLD", s1.ToString() );
		_ht.Add( "FOOD", s2.ToString() );
		_ht.Add( "Stamina", s3.ToString() );
		_ht.Add( "ActingPower",	s4.ToString() );
	}
}

[System.Serializable]
public class CS_PUSH_STATE :PacketWorker
{
	public CS_PUSH_STATE( bool bATKRecv, bool bFriendRecv, bool bEventRecv )
	{
		_ht.Add( "NAME", "CS_PUSH_STATE" );
		_ht.Add( "ATK", bATKRecv.ToString() );
		// IOS is always the literal lowercase "false". ATK and FRI beside it come from
		// bool.ToString as "True" or "False", so the IOS value differs in case from them even when
		// all three mean false.
		_ht.Add( "IOS", "false" );
		_ht.Add( "FRI", bFriendRecv.ToString() );
	}
}

[System.Serializable]
public class SC_FORCEDIS :PacketWorker
{
	public SC_FORCEDIS()
	{
		_ht.Add( "NAME", "SC_FORCEDIS" );
	}
}

[System.Serializable]
public class RESUCCPACKET : PacketWorker
{
	public RESUCCPACKET(string s1)
	{
		_ht.Add("NAME", "RESUCCPACKET");
		// s1 is stored as given. Hashtable accepts null values, so a null s1 becomes a null entry
		// under pkName and is not rejected.
		_ht.Add("pkName", s1);
	}
}


[System.Serializable]
public class MONSTER
{
	/// <summary>
	/// This table is filled once in the constructor and exposed as a public field, so any holder of
	/// the object can read or change its three entries afterwards.
	/// </summary>
	public Hashtable _ht2 = new Hashtable();
	public MONSTER(int mID, int mLV, int _GorF)
	{
		_ht2.Add("ID", mID.ToString());
		_ht2.Add("LV", mLV.ToString());
		_ht2.Add("GORF", _GorF.ToString());
	}
}

[System.Serializable]
public class CS_FINISHVENTURE :PacketWorker
{
	public CS_FINISHVENTURE( int s1, bool s2 ,int _mode,ArrayList _Monster, ArrayList _CardId,int _KillCount, int _BossKill, int _vUid,Hashtable _log )
	{
		_ht.Add( "NAME", "CS_FINISHVENTURE" );
		// The first two arguments are taken by position: s1 goes under NID and s2 under bSucc as
		// "True" or "False".
		_ht.Add( "NID", s1.ToString() );
		_ht.Add( "bSucc", s2.ToString() );
		_ht.Add( "MODE", _mode.ToString() );
		// MONSTERS, CARD and LOG store the caller's ArrayList and Hashtable objects themselves,
		// not copies. Anything the caller adds to those collections later is also visible through
		// this table.
		_ht.Add( "MONSTERS", _Monster );
		_ht.Add( "CARD", _CardId );
		_ht.Add("KC",	_KillCount.ToString() );
		_ht.Add("BKC",	_BossKill.ToString() );
		_ht.Add("UID",	_vUid.ToString() );
		_ht.Add("LOG",	_log );
	}
}

[System.Serializable]
public class CS_PVPRANK :PacketWorker
{
	public CS_PVPRANK()
	{
		// This is a request with only a NAME entry; it carries no parameters.
		_ht.Add( "NAME", "CS_PVPRANK" );
		
	}
	
}


[System.Serializable]
public class RANK
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// _Name is stored as the string itself and the five ints as decimal text. For example, RANK(1,
	/// n, 30, 1200, 45, 60) gives RANK "1", LV "30", RP "1200", AS "45" and AT "60".
	/// </summary>
	public RANK(int _rank, string _Name, int _Lv,int _RP,int _AttackSucc,int _Attack )
	{
		_ht2.Add("RANK",			_rank.ToString() );
		_ht2.Add("NAME",			_Name );
		_ht2.Add("LV",				_Lv.ToString() );
		_ht2.Add("RP",				_RP.ToString() );
		_ht2.Add("AS", 				_AttackSucc.ToString() );
		_ht2.Add("AT",				_Attack.ToString() );
	}
}


[System.Serializable]
public class SC_RANK :PacketWorker
{
	/// <summary>
	/// The three lists are stored by reference under RANKS, HERO and REWARD. SC_PVERANK uses the
	/// same three keys, so only NAME tells the two replies apart.
	/// </summary>
	public SC_RANK( ArrayList _Rank,ArrayList _Hero, ArrayList _Reward )
	{
		_ht.Add( "NAME", "SC_RANK" );
		_ht.Add( "RANKS",_Rank );
		_ht.Add( "HERO",_Hero );
		_ht.Add( "REWARD",_Reward );
	}
}

[System.Serializable]
public class SC_RANK_MY : PacketWorker
{
	public SC_RANK_MY(int _MyRank, int _RemainTime)
	{
		_ht.Add("NAME", "SC_RANK_MY");
		// MYRANK and RTIME are both written as integer text from _MyRank and _RemainTime.
		_ht.Add("MYRANK", _MyRank.ToString());
		_ht.Add("RTIME", _RemainTime.ToString());

	}

}

[System.Serializable]
public class CS_ALL_HELPERS :PacketWorker
{
	public CS_ALL_HELPERS()
	{
		_ht.Add( "NAME", "CS_ALL_HELPERS" );
	}
}


[System.Serializable]
public class SC_ALL_HELPERS :PacketWorker
{
	/// <summary>
	/// The two lists go under the singular keys FRIEND and HELPER, from _FRIENDS and _HELPERFRIENDS
	/// respectively.
	/// </summary>
	public SC_ALL_HELPERS( ArrayList _FRIENDS, ArrayList _HELPERFRIENDS )
	{
		_ht.Add( "NAME", "SC_ALL_HELPERS" );
		_ht.Add( "FRIEND", _FRIENDS );
		_ht.Add( "HELPER", _HELPERFRIENDS );
	}
}


[System.Serializable]
public class CS_HELPERHERO :PacketWorker
{
	public CS_HELPERHERO(int _HeroHandle)
	{
		_ht.Add( "NAME", "CS_HELPERHERO" );
		// The hero is identified only by its handle, written as integer text under HANDLE.
		_ht.Add( "HANDLE", _HeroHandle.ToString() );
	}
}


[System.Serializable]
public class SC_HELPERHERO :PacketWorker
{
	/// <summary>
	/// The keys are added in a different order from the parameters, with _grade added last as
	/// Grade. Hashtable does not keep insertion order anyway, so readers must look values up by
	/// key, including the mixed-case Grade and Limit.
	/// </summary>
	public SC_HELPERHERO( int _id, int _grade, int _skill, int _LV, int _Limit, int _sklv)
	{
		_ht.Add( "NAME", "SC_HELPERHERO" );
		_ht.Add( "ID", _id.ToString() );
		_ht.Add( "LV", _LV.ToString() );
		_ht.Add( "SKLV", _sklv.ToString() );
		_ht.Add( "Limit", _Limit.ToString() );
		_ht.Add( "SKILL", _skill.ToString() );
		_ht.Add( "Grade", _grade.ToString() );
	}
}


[System.Serializable]
public class CS_PICKHELPER : PacketWorker
{
	/// <summary>
	/// This has the same HANDLE-only shape as CS_HELPERHERO and differs from it only in NAME.
	/// </summary>
	public CS_PICKHELPER(int _HeroHandle)
	{
		_ht.Add("NAME", "CS_PICKHELPER");
		_ht.Add("HANDLE", _HeroHandle.ToString());
	}
}


[System.Serializable]
public class SC_PICKHELPER :PacketWorker
{
	/// <summary>
	/// The constructor takes thirteen positional values: twelve ints and one long. The types give
	/// no protection against swapping neighbours such as _Exp and _NextExp, or _skill and
	/// _UserSkill.
	/// </summary>
	public SC_PICKHELPER( int _Handle, 
											  int _id,
											  int _skill,
											  int _skillLV,
											  int _UserSkill,
											  int _UserSkillLV,
											  int _Floor,
											  int _Atkslot,
											  int _LV,
											  int _Exp,
											  int _NextExp,
											  int _mLimit ,
											  long _mMaketime
											  )
	{
		_ht.Add( "NAME", "SC_PICKHELPER" );
		_ht.Add("HANDLE", _Handle.ToString());

		_ht.Add("ID", _id.ToString());
		_ht.Add("SKILL", _skill.ToString());
		_ht.Add("SKLV",_skillLV.ToString());
		_ht.Add("USKILL", _UserSkill.ToString());
		_ht.Add("USKLV",	_UserSkillLV.ToString());
		_ht.Add("FLOOR", _Floor.ToString());
		_ht.Add("ASLOT", _Atkslot.ToString());
		_ht.Add("LV", _LV.ToString());
		_ht.Add("Exp", _Exp.ToString());
		_ht.Add("NExp", _NextExp.ToString());
		_ht.Add("Limit",_mLimit.ToString());
		// TIME comes from the long _mMaketime, so values outside the int range still format in
		// full. For example, 5000000000 becomes "5000000000".
		_ht.Add("TIME",_mMaketime.ToString());
	}
}

[System.Serializable]
public class CS_HERO_SK_UP :PacketWorker
{
	/// <summary>
	/// _H1_Handle becomes BASE and _H2_Handle becomes MATERIAL. The two flags go out as "True" or
	/// "False" under RITEM and MITEM.
	/// </summary>
	public CS_HERO_SK_UP(int _H1_Handle, int _H2_Handle, int _SkillID, bool _RItem, bool _MItem)
	{
		_ht.Add( "NAME", "CS_HERO_SK_UP" );
		_ht.Add( "BASE", _H1_Handle.ToString() );
		_ht.Add( "MATERIAL", _H2_Handle.ToString() );
		_ht.Add( "Sk", _SkillID.ToString() );
		_ht.Add("RITEM", _RItem.ToString());
		_ht.Add("MITEM", _MItem.ToString());
	}
}

[System.Serializable]
public class SC_HERO_SK_UP :PacketWorker
{
	/// <summary>
	/// The reply repeats the BASE, MATERIAL and Sk keys of CS_HERO_SK_UP. It adds SkLV, the GOLD,
	/// FOOD and CR amounts, and SUCC as "True" or "False".
	/// </summary>
	public SC_HERO_SK_UP(int _H1_Handle, int _H2_Handle, int _SkillID, int _SkillLV, int _nGold, int _nFood, int _Crystal, bool _BSucc)
	{
		_ht.Add( "NAME", "SC_HERO_SK_UP" );
		_ht.Add( "BASE", _H1_Handle.ToString() );
		_ht.Add( "MATERIAL", _H2_Handle.ToString() );
		_ht.Add( "Sk", _SkillID.ToString() );
		_ht.Add( "SkLV", _SkillLV.ToString() );
		_ht.Add( "GOLD", _nGold.ToString() );
		_ht.Add( "FOOD", _nFood.ToString() );
		_ht.Add( "CR", _Crystal.ToString() );
		_ht.Add( "SUCC", _BSucc.ToString() );
	}
}

[System.Serializable]
public class CS_EVOLUTION :PacketWorker
{
	/// <summary>
	/// bNew is written under NEW as "True" or "False", next to the two handles and the item id.
	/// </summary>
	public CS_EVOLUTION(int _H1_Handle, int _H2_Handle, int _ItemId, bool bNew)
	{
		_ht.Add( "NAME", "CS_EVOLUTION" );
		_ht.Add( "BASE", _H1_Handle.ToString() );
		_ht.Add( "MATERIAL", _H2_Handle.ToString() );
		_ht.Add( "ITEM", _ItemId.ToString() );
		_ht.Add("NEW", bNew.ToString());
	}
}

[System.Serializable]
public class SC_EVOLUTION :PacketWorker
{
	public SC_EVOLUTION(ArrayList hNewInfo, int _H1_Handle, int _H2_Handle, int _nGold, int _nFood, int _Crystal)
	{
		_ht.Add( "NAME", "SC_EVOLUTION" );
		
	   // hNewInfo is stored as the list object itself, not a copy, and it is the only value in
	   // this table that is not a string.
	   _ht.Add( "HINFO",	hNewInfo);
		_ht.Add( "BASE", _H1_Handle.ToString() );
		_ht.Add( "MATERIAL", _H2_Handle.ToString() );
		_ht.Add( "GOLD", _nGold.ToString() );
		_ht.Add( "FOOD", _nFood.ToString() );
		_ht.Add( "CR", _Crystal.ToString() );
	}
}

//자유 진화 실패 패킷
[System.Serializable]
public class SC_EVOLUTION_FAIL :PacketWorker
{
	/// <summary>
	/// This table has the same BASE, MATERIAL, GOLD, FOOD and CR keys as SC_EVOLUTION. In place of
	/// HINFO it carries REASON, an integer code written as text.
	/// </summary>
	public SC_EVOLUTION_FAIL(int _H1_Handle, int _H2_Handle, int _nGold, int _nFood, int _Crystal,int nreason)
	{
		_ht.Add("NAME", "SC_EVOLUTION_FAIL");

		_ht.Add("BASE", _H1_Handle.ToString());
		_ht.Add("MATERIAL", _H2_Handle.ToString());
		_ht.Add("REASON", nreason.ToString());
		
		_ht.Add("GOLD", _nGold.ToString());
		_ht.Add("FOOD", _nFood.ToString());
		_ht.Add("CR", _Crystal.ToString());
	}
}



[System.Serializable]
public class CS_GEARMIX :PacketWorker
{
	public CS_GEARMIX( int tghandle, int mghandle)
	{
		_ht.Add( "NAME", "CS_GEARMIX" );
		// The request names its handles TGHandle and MGHandle, in mixed case.
		_ht.Add( "TGHandle", tghandle.ToString() );
		_ht.Add( "MGHandle", mghandle.ToString());
		
	}
}


[System.Serializable]
public class SC_GEARMIX :PacketWorker
{
	public SC_GEARMIX( ArrayList NewGear,int tghandle, int mghandle, int gold,int food )
	{
		_ht.Add( "NAME", "SC_GEARMIX" );
		_ht.Add( "NEWGEAR", NewGear);
		// The reply names the handles TARGET and MATERIAL, not TGHandle and MGHandle as in
		// CS_GEARMIX, so code that handles both tables must use each table's own keys.
		_ht.Add( "TARGET", tghandle.ToString() );
		_ht.Add( "MATERIAL", mghandle.ToString() );
		_ht.Add( "GOLD", gold.ToString() );
		_ht.Add( "FOOD", food.ToString() );
	}
}


[System.Serializable]
public class CS_GEAR_TENLVUP :PacketWorker
{
	/// <summary>
	/// _handle goes under GEARHANDLE and _itemId under ITEMID. SC_GEAR_TENLVUP repeats both of
	/// these keys.
	/// </summary>
	public CS_GEAR_TENLVUP(int _handle, int _itemId)
	{
		_ht.Add("NAME", "CS_GEAR_TENLVUP");
		_ht.Add("GEARHANDLE", _handle.ToString());
		_ht.Add("ITEMID", _itemId.ToString());
	}
}


[System.Serializable]
public class SC_GEAR_TENLVUP :PacketWorker
{
	/// <summary>
	/// The parameter order differs from the key order. For example, (9, 10, 20, 3, 501) gives
	/// GEARHANDLE "9", BEFORELV "10", AFTERLV "20", ITEMCOUNT "3" and ITEMID "501".
	/// </summary>
	public SC_GEAR_TENLVUP( int _handle,int _blv, int _alv,int count, int _itemId )
	{
		_ht.Add( "NAME", "SC_GEAR_TENLVUP" );
		_ht.Add("GEARHANDLE", _handle.ToString());

		_ht.Add("BEFORELV", _blv.ToString());
		_ht.Add("AFTERLV", _alv.ToString());
		
		_ht.Add("ITEMID", _itemId.ToString());
		_ht.Add("ITEMCOUNT", count.ToString());
	}
}


[System.Serializable]
public class CS_GEARMAXLVUP_FLOOR :PacketWorker
{
	/// <summary>
	/// _Id is written as ITEMID. The reply, SC_GEARMAXLVUP_FLOOR, returns only FLOOR and HANDLE.
	/// </summary>
	public CS_GEARMAXLVUP_FLOOR( int _Id,int _Floor, int _Handle )
	{
		_ht.Add( "NAME", "CS_GEARMAXLVUP_FLOOR" );
		_ht.Add( "ITEMID", _Id.ToString() );
		_ht.Add( "FLOOR", _Floor.ToString() );
		_ht.Add("HANDLE", _Handle.ToString());
	}
}


[System.Serializable]
public class SC_GEARMAXLVUP_FLOOR :PacketWorker
{
	public SC_GEARMAXLVUP_FLOOR( int _Floor, int _Handle )
	{
		_ht.Add( "NAME", "SC_GEARMAXLVUP_FLOOR" );
		_ht.Add( "FLOOR", _Floor.ToString() );
		_ht.Add( "HANDLE", _Handle.ToString() );

	}
}

[System.Serializable]
public class CS_SELLGEAR :PacketWorker
{
	/// <summary>
	/// gList is stored by reference under GLIST. SC_SELLGEAR reuses the GLIST key for its own list
	/// and adds GOLD.
	/// </summary>
	public CS_SELLGEAR(ArrayList gList)
	{
		_ht.Add( "NAME", "CS_SELLGEAR" );
		_ht.Add( "GLIST",  gList);
	}
}

[System.Serializable]
public class SC_SELLGEAR :PacketWorker
{
	public SC_SELLGEAR(ArrayList sell, int gold)
	{
		_ht.Add( "NAME", "SC_SELLGEAR" );
		_ht.Add( "GLIST",sell );
		_ht.Add("GOLD", gold.ToString());
	}
}

//Change Hero LV
[System.Serializable]
public class CS_CR_LVUP :PacketWorker
{
	/// <summary>
	/// startLv and EndLv become FLV and TLV. For example, CS_CR_LVUP(h, 5, 10, 30) gives FLV "5",
	/// TLV "10" and CR "30".
	/// </summary>
	public CS_CR_LVUP(int Handle,int startLv, int EndLv,  int _CR)
	{
		_ht.Add( "NAME", "CS_CR_LVUP" );
		_ht.Add( "HANDLE", Handle.ToString() );
		_ht.Add( "FLV", startLv.ToString() );
		_ht.Add( "TLV", EndLv.ToString() );
		_ht.Add( "CR", _CR.ToString() );
	}
}


[System.Serializable]
public class SC_CR_LVUP :PacketWorker
{
	/// <summary>
	/// The parameter HANDEL is written under the key HANDLE. The reply repeats FLV, gives the
	/// resulting level as HLV rather than TLV, and writes BUP as "True" or "False".
	/// </summary>
	public SC_CR_LVUP(int HANDEL, int HEXP, int NEXP, int startLv, int HLV, bool BUP, int _CR  )
	{
		_ht.Add("NAME", "SC_CR_LVUP");

        _ht.Add("HANDLE", HANDEL.ToString());

		_ht.Add("HEXP", HEXP.ToString() );
		_ht.Add("NEXP", NEXP.ToString() );
		_ht.Add( "FLV", startLv.ToString() );
		_ht.Add( "HLV", HLV.ToString() );
		_ht.Add( "BUP", BUP.ToString() );
		_ht.Add( "CR", _CR.ToString() );
	}
}

[System.Serializable]
public class CS_STRONGHERO :PacketWorker
{
	public CS_STRONGHERO()
	{
		_ht.Add( "NAME", "CS_STRONGHERO" );
	}
}

[System.Serializable]
public class SC_STRONGHERO : PacketWorker
{
    /// <summary>
    /// The three APUP values are floats, and float.ToString uses the current culture. So 1.5f
    /// becomes "1.5" where the decimal mark is a dot but "1,5" where it is a comma, and parsing
    /// must use a matching culture.
    /// </summary>
    public SC_STRONGHERO(int _hero1, float _hero1APUP, int _hero2, float _hero2APUP, int _hero3, float _hero3APUP)
	{
		_ht.Add( "NAME", "SC_STRONGHERO" );
		_ht.Add( "H1", _hero1.ToString() );
		_ht.Add( "H1APUP", _hero1APUP.ToString() );
		_ht.Add( "H2", _hero2.ToString() );
		_ht.Add( "H2APUP", _hero2APUP.ToString() );
		_ht.Add( "H3", _hero3.ToString() );
		_ht.Add( "H3APUP", _hero3APUP.ToString() );
	}
}



//Rental Hero
[System.Serializable]
public class CS_RENTALHERO : PacketWorker
{
	public CS_RENTALHERO()
	{
		_ht.Add( "NAME", "CS_RENTALHERO" );
	}
}


[System.Serializable]
public class SC_RENTALHERO : PacketWorker
{
	/// <summary>
	/// The three options are sent as numbered pairs, RTIME1 with CR1 through RTIME3 with CR3,
	/// rather than as a list. They come with the hero's ID, SKILL and TIME.
	/// </summary>
	public SC_RENTALHERO( int _id, int _skill,int _time, int _RTime1,int _CR1, int _RTime2, int _CR2,int _RTime3, int _CR3)
	{
		_ht.Add( "NAME", "SC_RENTALHERO" );
		_ht.Add( "ID", _id.ToString() );
		_ht.Add( "SKILL", _skill.ToString() );
		_ht.Add( "TIME", _time.ToString() );
		_ht.Add( "RTIME1", _RTime1.ToString() );
		_ht.Add( "CR1", _CR1.ToString() );
		_ht.Add( "RTIME2", _RTime2.ToString() );
		_ht.Add( "CR2", _CR2.ToString() );
		_ht.Add( "RTIME3", _RTime3.ToString() );
		_ht.Add( "CR3", _CR3.ToString() );

	}
}


[System.Serializable]
public class CS_BUYRENTHERO : PacketWorker
{
	/// <summary>
	/// The request sends one choice: ID, SKILL, a CR amount and HOUR. HOUR is a key SC_RENTALHERO
	/// does not use, since that reply names its durations RTIME1 to RTIME3.
	/// </summary>
	public CS_BUYRENTHERO(int _id, int _skill, int _CR, int _HOUR)
	{
		_ht.Add("NAME", "CS_BUYRENTHERO");
		_ht.Add("ID", _id.ToString());
		_ht.Add("SKILL", _skill.ToString());
		_ht.Add("CR", _CR.ToString());
		_ht.Add("HOUR", _HOUR.ToString());
	}
}


[System.Serializable]
public class SC_BUYRENTHERO :PacketWorker
{
    /// <summary>
    /// hInfo is stored by reference under HINFO, next to CR and SUCC as "True" or "False".
    /// </summary>
    public SC_BUYRENTHERO(ArrayList hInfo, int _CR, bool _bSucc)
	{
		_ht.Add( "NAME", "SC_BUYRENTHERO" );

		_ht.Add("HINFO", hInfo);
		_ht.Add("CR", _CR.ToString());
		_ht.Add("SUCC", _bSucc.ToString());
	}
}


[System.Serializable]
public class CS_DELETE_FREQ :PacketWorker
{
	/// <summary>
	/// The friend key goes under FRIEND, but the friend replies below send it under FKEY.
	/// </summary>
	public CS_DELETE_FREQ(int  _nFriendKey)
	{
		_ht.Add( "NAME", "CS_DELETE_FREQ" );	
		_ht.Add("FRIEND", _nFriendKey.ToString());
	}
}

[System.Serializable]
public class SC_REMOVE_REQFRIEND :PacketWorker
{
	/// <summary>
	/// The friend's name is stored as given under FNAME. Hashtable accepts null values, so a null
	/// name is kept as a null entry.
	/// </summary>
	public SC_REMOVE_REQFRIEND( int _nFriendKey, string _sFriendName )
	{
		_ht.Add( "NAME", "SC_REMOVE_REQFRIEND" );
		_ht.Add( "FKEY", _nFriendKey.ToString() );
		_ht.Add( "FNAME", _sFriendName );
	}
}

[System.Serializable]
public class SC_REJECT_REQFRIEND : PacketWorker
{
	/// <summary>
	/// This has the same FKEY and FNAME pair as SC_REMOVE_REQFRIEND, plus BOOL as "True" or
	/// "False".
	/// </summary>
	public SC_REJECT_REQFRIEND( int _nFriendKey, string _sFriendName, bool _bool)
	{
		_ht.Add( "NAME", "SC_REJECT_REQFRIEND" );
		_ht.Add( "FKEY", _nFriendKey.ToString() );
		_ht.Add( "FNAME", _sFriendName );
		_ht.Add( "BOOL", _bool.ToString() );
	}
}


[System.Serializable]
public class SC_OVER_BP : PacketWorker
{
	/// <summary>
	/// The only value is _BP, written as integer text under BP.
	/// </summary>
	public SC_OVER_BP(int _BP)
	{
		_ht.Add( "NAME", "SC_OVER_BP" );
		_ht.Add( "BP", _BP.ToString() );
	}
}


[System.Serializable]
public class SC_SELF_ATTACK :PacketWorker
{
	/// <summary>
	/// CR carries the integer amount and SUCC carries "True" or "False".
	/// </summary>
	public SC_SELF_ATTACK( int _CR, bool _bSucc )
	{
		_ht.Add( "NAME", "SC_SELF_ATTACK" );
		_ht.Add( "CR", _CR.ToString() );
		_ht.Add( "SUCC", _bSucc.ToString() );
	}
}


[System.Serializable]
public class CS_INFINITE_START :PacketWorker
{
	/// <summary>
	/// The request holds only the ID, as integer text. SC_INFINITE_START sends that same ID key
	/// back.
	/// </summary>
	public CS_INFINITE_START(int _ID)
	{
		_ht.Add( "NAME", "CS_INFINITE_START" );
		_ht.Add("ID", _ID.ToString());
	}
}


[System.Serializable]
public class SC_INFINITE_START :PacketWorker
{
	public SC_INFINITE_START( int _ID, int _AC, bool _BAble, string _REASON,int _vUid )
	{
		_ht.Add( "NAME", "SC_INFINITE_START" );
		_ht.Add( "ID", _ID.ToString() );
		_ht.Add( "ActingPower", _AC.ToString() );
		_ht.Add( "SUCC", _BAble.ToString() );
		// ToString is called on _REASON itself, so a null _REASON throws NullReferenceException
		// here. The other string fields in this file are added directly and can hold null.
		_ht.Add( "REASON" , _REASON.ToString() );
		_ht.Add("UID", _vUid.ToString());		
	}
}

[System.Serializable]
public class CS_INFINITE_RESULT :PacketWorker
{
	/// <summary>
	/// The ten ints are each written under their own key, with _Waveing under WING. The last three
	/// reuse the KC, BKC and UID keys of CS_FINISHVENTURE.
	/// </summary>
	public CS_INFINITE_RESULT(int _ID, int _Wave, int _Waveing, int _Power, int _TIME, int _GOLD, int _FOOD, int _KillCount, int _BossKill, int _vUid)
	{
		_ht.Add( "NAME", "CS_INFINITE_RESULT" );
		_ht.Add( "ID", _ID.ToString() );
		_ht.Add( "WAVE", _Wave.ToString() );
		_ht.Add( "WING", _Waveing.ToString() );
		_ht.Add( "POWER", _Power.ToString() );
		_ht.Add( "TIME", _TIME.ToString() );
		_ht.Add( "GOLD", _GOLD.ToString() );
		_ht.Add( "FOOD", _FOOD.ToString() );
		_ht.Add("KC", _KillCount.ToString());
		_ht.Add("BKC", _BossKill.ToString());
		_ht.Add("UID", _vUid.ToString());
	}
}


[System.Serializable]
public class SC_INFINITE_RESULT :PacketWorker
{
	/// <summary>
	/// Each of the seven ints is written as decimal text under its parameter name without the
	/// leading underscore, such as _EGOLD under EGOLD and _OLD under OLD.
	/// </summary>
	public SC_INFINITE_RESULT( int _ID, int _EGOLD, int _EFOOD, int _GOLD, int _FOOD, int _OLD, int _NEW )
	{
		_ht.Add( "NAME", "SC_INFINITE_RESULT" );
		_ht.Add( "ID", _ID.ToString() );
		_ht.Add( "EGOLD", _EGOLD.ToString() );
		_ht.Add( "EFOOD", _EFOOD.ToString() );
		_ht.Add( "GOLD", _GOLD.ToString() );
		_ht.Add( "FOOD", _FOOD.ToString() );
		_ht.Add( "OLD", _OLD.ToString() );
		_ht.Add( "NEW", _NEW.ToString() );
	}
}


[System.Serializable]
public class CS_PVERANK : PacketWorker
{
	public CS_PVERANK()
	{
		_ht.Add( "NAME", "CS_PVERANK" );
		
	}
	
}


[System.Serializable]
public class PVERANK
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// This is a three-key counterpart of RANK. It keeps RANK and NAME but replaces LV, RP, AS and
	/// AT with a single SCORE.
	/// </summary>
	public PVERANK(int _rank, string _Name, int _SCORE)
	{
		_ht2.Add("RANK",			_rank.ToString() );
		_ht2.Add("NAME",			_Name );
		_ht2.Add("SCORE",			_SCORE.ToString() );
	}
}


[System.Serializable]
public class SC_PVERANK : PacketWorker
{
	public SC_PVERANK( ArrayList _Rank,ArrayList _Hero, ArrayList _Reward )
	{
		_ht.Add( "NAME", "SC_PVERANK" );
		_ht.Add( "RANKS",_Rank );
		_ht.Add( "HERO",_Hero );
		_ht.Add( "REWARD",_Reward );
	}
}

[System.Serializable]
public class SC_PVERANK_MY : PacketWorker
{
	/// <summary>
	/// This has the same shape as SC_RANK_MY, but with SCORE in place of RTIME.
	/// </summary>
	public SC_PVERANK_MY(int _MyRank, int _SCORE)
	{
		_ht.Add("NAME", "SC_PVERANK_MY");
		_ht.Add("MYRANK", _MyRank.ToString());
		_ht.Add("SCORE", _SCORE.ToString());

	}

}

[System.Serializable]
public class REWARD
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// Unlike the other row classes, every argument here is already a string and is stored
	/// unchanged. No number formatting happens, and a null argument becomes a null value.
	/// </summary>
	public REWARD( string _rank, string _rankRange, string _ItemId, string _ItemCount )
	{
		_ht2.Add("RANK",_rank );
		_ht2.Add("RRANGE",_rankRange);
		_ht2.Add( "ID",_ItemId );
		_ht2.Add( "COUNT",_ItemCount );
	}
}

[System.Serializable]
public class RHERO
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// _Limit is stored under EH, not under Limit as in SC_HELPERHERO and SC_PICKHELPER.
	/// </summary>
	public RHERO( int _rank, int _HeroId, int _SkID, int _PlayerSkID, int _Limit)
	{
		_ht2.Add("RANK",_rank.ToString() );
		_ht2.Add("HID",_HeroId.ToString() );
		_ht2.Add("SK",	_SkID.ToString() );
		_ht2.Add("PSK",	_PlayerSkID.ToString() );
		_ht2.Add("EH",	_Limit.ToString() );
	}
}


[System.Serializable]
public class CS_HERO_HOLD : PacketWorker
{
	/// <summary>
	/// _Idx is a float formatted with the current culture, as in SC_STRONGHERO. SC_HERO_HOLD uses
	/// the same FLOOR and IDX keys.
	/// </summary>
	public CS_HERO_HOLD(int _Floor, float _Idx)
	{
		_ht.Add("NAME", "CS_HERO_HOLD");
		_ht.Add("FLOOR", _Floor.ToString());
		_ht.Add("IDX", _Idx.ToString());
	}
}


[System.Serializable]
public class SC_HERO_HOLD : PacketWorker
{
	public SC_HERO_HOLD(int _Floor, float _Idx)
	{
		_ht.Add("NAME", "SC_HERO_HOLD");
		_ht.Add("FLOOR", _Floor.ToString());
		_ht.Add("IDX", _Idx.ToString());
	}
}



[System.Serializable]
public class CS_STRONG_SKILL :PacketWorker
{
	/// <summary>
	/// _BridaFenTransactionID goes under TID exactly as given. The other six values are ints
	/// written as decimal text.
	/// </summary>
	public CS_STRONG_SKILL(int _targetHandle, int _materialHandle, int _Gold, int _Food, int _CR, int _ITEM, string _BridaFenTransactionID)
	{
		_ht.Add("NAME", "CS_STRONG_SKILL");
		_ht.Add("THANDLE", _targetHandle.ToString());
		_ht.Add("MHANDLE", _materialHandle.ToString());
		_ht.Add("GOLD", _Gold.ToString());
		_ht.Add("FOOD", _Food.ToString());
		_ht.Add("CR", _CR.ToString());
		_ht.Add("ITEM", _ITEM.ToString());
		_ht.Add("TID", _BridaFenTransactionID);
	}
}



[System.Serializable]
public class SC_STRONG_SKILL :PacketWorker
{
	public SC_STRONG_SKILL(int _targetHandle, int _materialHandle, int _bSkSucc, int _Gold, int _Food, int _CR, int _NewSkill)
	{
		_ht.Add("NAME", "SC_STRONG_SKILL");
		_ht.Add("THANDLE", _targetHandle.ToString());
		_ht.Add("MHANDLE", _materialHandle.ToString());
		// _bSkSucc is declared as an int, so BSKSUCC holds integer text such as "1", not the
		// "True" or "False" found under the SUCC keys elsewhere.
		_ht.Add("BSKSUCC", _bSkSucc.ToString());
		_ht.Add("GOLD", _Gold.ToString());
		_ht.Add("FOOD", _Food.ToString());
		_ht.Add("CR", _CR.ToString());
		_ht.Add("NEWSKILL", _NewSkill.ToString());
	}
}


[System.Serializable]
public class MASTERRY_INFO
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// The table holds one ID and COUNT pair, both written as decimal text.
	/// </summary>
	public MASTERRY_INFO( int _ID, int _Count )
	{
		_ht2.Add( "ID",_ID.ToString() );
		_ht2.Add( "COUNT",_Count.ToString() );
		
	}
}

[System.Serializable]
public class CS_MASTERY_INFOS :PacketWorker
{
	/// <summary>
	/// _listHero is stored by reference under MASTERYS. SC_MASTERY_INFOS uses the same key for its
	/// list and adds TOTAL, POINT and SUCC.
	/// </summary>
	public CS_MASTERY_INFOS(ArrayList _listHero)
	{
		_ht.Add("NAME", "CS_MASTERY_INFOS");
		_ht.Add("MASTERYS", _listHero);
	}
}

[System.Serializable]
public class SC_BRIDAFEN_TEMPORARY :PacketWorker
{
	/// <summary>
	/// _temporary is stored unchanged under TE. Hashtable accepts null values, so a null argument
	/// is kept as a null entry.
	/// </summary>
	public SC_BRIDAFEN_TEMPORARY(string _temporary)
	{
		_ht.Add("NAME", "SC_BRIDAFEN_TEMPORARY");
		_ht.Add("TE", _temporary);
	}
}

[System.Serializable]
public class CS_BRIDAFEN_TOKEN :PacketWorker
{
	/// <summary>
	/// _verifier is stored unchanged under VERIFIER, with no formatting.
	/// </summary>
	public CS_BRIDAFEN_TOKEN(string _verifier)
	{
		_ht.Add("NAME", "CS_BRIDAFEN_TOKEN");
		_ht.Add("VERIFIER", _verifier);
	}
}

[System.Serializable]
public class SC_MASTERY_INFOS :PacketWorker
{
	public SC_MASTERY_INFOS( ArrayList _listHero, int _ToTalPoint, int _SetPoint, bool _BbSucc)
	{
		_ht.Add("NAME", "SC_MASTERY_INFOS");
		_ht.Add("MASTERYS", _listHero);
		_ht.Add("TOTAL", _ToTalPoint.ToString());
		_ht.Add("POINT", _SetPoint.ToString());
		_ht.Add("SUCC", _BbSucc.ToString());
	}
}

[System.Serializable]
public class CS_REQ_MASTERY :PacketWorker
{
	/// <summary>
	/// This is a request with only a NAME entry, like CS_PVRANK and CS_PVERANK.
	/// </summary>
	public CS_REQ_MASTERY()
	{
		_ht.Add("NAME", "CS_REQ_MASTERY");
	}
}
