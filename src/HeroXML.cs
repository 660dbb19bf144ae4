/*
 * Holds hero data as plain auto-implemented properties with no logic of its own: string names,
 * HeroMng enum kinds, and integer and float values. Nothing here checks or derives a value, so
 * each property keeps exactly what a caller assigns.
 */
using TwistedLogic.TooltipSystem;
using UnityEngine;

public class HeroXML
{
	public HeroXML()
	{
	}

	/// <summary>
	/// String properties start as null until assigned.
	/// </summary>
	public string strAtlas { get; set; }

	public int moverID { get; set; }

	public string strImageName { get; set; }

	public string strFloorName { get; set; }

	public string strHeroName { get; set; }

	public int iEvolutionID { get; set; }

	/// <summary>
	/// Enum properties start at the zero value of their HeroMng type, whether or not that value
	/// names a member.
	/// </summary>
	public HeroMng.HERO_GRADE Hero_Grade { get; set; }

	public HeroMng.HERO_TYPE Hero_Type { get; set; }

	public string strFloorHeroBackground { get; set; }

	public HeroMng.HERO_ROLE Hero_Role { get; set; }

	public HeroMng.HERO_ATK_TYPE AtkType { get; set; }

	public HeroMng.HERO_DMG_TYPE Hero_DmgType { get; set; }

	public int iCost { get; set; }

	public int iSellPrice { get; set; }

	public int iSkillMaxLv { get; set; }

	public int iSplash { get; set; }

	public int nAttackEffect { get; set; }

	public int nHitEffect { get; set; }

	/// <summary>
	/// Float values start at 0 and take any value, negatives included, since the setters do no
	/// checks.
	/// </summary>
	public float fMAXHP { get; set; }

	public float fHpPlus { get; set; }

	public float fAP { get; set; }

	public float fSpellPower { get; set; }

	public float fDF { get; set; }

	public float fSpellDefense { get; set; }

	public float fSpeed { get; set; }

	public float fAtSpeed { get; set; }

	public float fCriticalrating { get; set; }

	public float fHitRate { get; set; }

	public float fDodgeRate { get; set; }

	public float fHpRecovery { get; set; }

	public string voice_pick { get; set; }

	public string voice_skill { get; set; }

	public float fHpLvUP { get; set; }

	public float fAttackLvUP { get; set; }

	public float fDefenseLvUP { get; set; }

	public float fHpEnchantUP { get; set; }

	public float fAttackEnchantUP { get; set; }

	public float fDefenseEnchantUP { get; set; }

	public string description { get; set; }

	public int iMaxLv { get; set; }

	public int quality { get; set; }
}
