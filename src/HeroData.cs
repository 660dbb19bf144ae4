using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One owned hero: the server's values, its table row (m_HeroXML) and the stats computed from
/// both with StatusCalculator. iFloorNum and iAtkslot are -1 while the hero is in no floor or
/// attack slot.
/// </summary>
public class HeroData
{
	/// <summary>
	/// NGUI colour tags by grade, N to HUR.
	/// </summary>
	public static List<string> Grade_ColorTag = new List<string> { "[ffffff]", "[5dd35d]", "[4fa5ff]", "[c55cff]", "[ffa200]", "[ff4040]" };

	private static readonly Color[] GRADE_COLOR = {
		new Color(1f, 1f, 1f), new Color(0.36f, 0.83f, 0.36f), new Color(0.31f, 0.65f, 1f),
		new Color(0.77f, 0.36f, 1f), new Color(1f, 0.64f, 0f), new Color(1f, 0.25f, 0.25f) };

	public HeroXML m_HeroXML;

	public int iHandle;
	public int iSkillID;
	public int iSkillLv;
	public int iUserSkillID;
	public int iUserSkillLv;
	public int iFloorNum = -1;
	public int iAtkslot = -1;
	public int iLV = 1;
	public int iExp;
	public int iExpNext;
	public int iLimit;
	public long lMakeTime;
	public bool bMainHero;
	public bool bRent;
	public int iLeftSec;
	public long lTime;

	public float fMAXHP;
	public float fAP;
	public float fDF;
	public float fSpeed;
	public float fCriticalrating;

	// End of a rented hero's rent, counted from when its data arrived.
	private DateTime m_RentEnd = DateTime.MaxValue;

	/// <summary>
	/// An empty hero, shown where a slot has no hero.
	/// </summary>
	public HeroData(bool bBlank)
	{
		m_HeroXML = new HeroXML();
	}

	public HeroData(HeroXML xml)
	{
		m_HeroXML = xml;
	}

	/// <summary>
	/// Takes the server's values and recomputes the stats.
	/// </summary>
	public void Set(int handle, int skill, int skillLv, int userSkill, int userSkillLv, int floor, int atkSlot,
		int lv, int exp, int expNext, int limit, long makeTime, bool bMain, bool rent, int leftSec, long time)
	{
		iHandle = handle;
		iSkillID = skill;
		iSkillLv = skillLv;
		iUserSkillID = userSkill;
		iUserSkillLv = userSkillLv;
		iFloorNum = floor;
		iAtkslot = atkSlot;
		iLV = lv;
		iExp = exp;
		iExpNext = expNext;
		iLimit = limit;
		lMakeTime = makeTime;
		bMainHero = bMain;
		bRent = rent;
		iLeftSec = leftSec;
		lTime = time;
		m_RentEnd = rent ? DateTime.Now.AddSeconds(leftSec) : DateTime.MaxValue;
		UpdateStatus();
	}

	/// <summary>
	/// Level adds its share of the base stats, enchant (iLimit) its squared share.
	/// </summary>
	public void UpdateStatus()
	{
		HeroXML x = m_HeroXML;
		fMAXHP = StatusCalculator.GetHeroLevelDataHP(x.Hero_Role, x.Hero_Type, iLV, x.fMAXHP, iLimit);
		fAP = StatusCalculator.GetHeroLevelDataAttackpower(x.Hero_Role, x.Hero_Type, iLV, x.fAP, iLimit);
		fDF = StatusCalculator.GetHeroLevelDataDefensepower(x.Hero_Role, x.Hero_Type, iLV, x.fDF, iLimit);
		fCriticalrating = StatusCalculator.GetHeroLevelDataCriticalRating(x.Hero_Role, x.Hero_Type, iLV, x.fCriticalrating, iLimit);
		fSpeed = x.fSpeed;
	}

	public HeroXML GetHeroXml()
	{
		return m_HeroXML;
	}

	public int GetMoveId()
	{
		return m_HeroXML.moverID;
	}

	public bool IsRentOver()
	{
		return bRent && DateTime.Now >= m_RentEnd;
	}

	/// <summary>
	/// Attack plus the fighting index of the hero skill at its level.
	/// </summary>
	public int GetHeroAtkPower()
	{
		int power = (int)fAP;
		if (iSkillID > 0)
		{
			SkillTable.SkillDB skill = SkillTable.GetInstance().GetData(iSkillID);
			power += skill.m_iSkillPower + skill.m_iSkillPowerUp * Math.Max(0, iSkillLv - 1);
		}
		return power;
	}

	public int GetHeroDefense()
	{
		return (int)fDF;
	}

	/// <summary>
	/// Speed in thousandths, rounded half up, as the stat panels show it.
	/// </summary>
	public string GetMoveSpeedDescription()
	{
		return ((int)((fSpeed + 0.0005f) * 1000.0f)).ToString();
	}

	public Color GetHeroGradeColor()
	{
		return GRADE_COLOR[Mathf.Clamp((int)m_HeroXML.Hero_Grade, 0, GRADE_COLOR.Length - 1)];
	}

	public UIAtlas LoadHeroAtlas()
	{
		return Resources.Load(m_HeroXML.strAtlas, typeof(UIAtlas)) as UIAtlas;
	}

	public bool IsMaxLevel()
	{
		return iLV >= m_HeroXML.iMaxLv;
	}

	/// <summary>
	/// A level-up costs the food still missing to the next level (iExpNext - iExp); it is possible
	/// below the hero's and the account's level caps when the player has that food.
	/// </summary>
	public bool CanLvUp()
	{
		if (IsMaxLevel() || iLV >= PlayerData.CURRENTPLAYER.GetMaxHeroLv())
			return false;
		return iExpNext - iExp <= PlayerData.CURRENTPLAYER.Food;
	}

	public bool IsLimitMax()
	{
		return iLimit >= ConstValueTable.GetInstance().GetMaxEnchant();
	}

	public bool IsHeroSkillMax()
	{
		return iSkillLv >= m_HeroXML.iSkillMaxLv;
	}

	/// <summary>
	/// A hero without a user skill has nothing to raise.
	/// </summary>
	public bool IsPlayerSkillMax()
	{
		return iUserSkillID == 0 || iUserSkillLv >= m_HeroXML.iSkillMaxLv;
	}

	public bool IsMaxSkill()
	{
		return IsHeroSkillMax() && IsPlayerSkillMax();
	}

	public bool IsMaxEvolution()
	{
		return m_HeroXML.iEvolutionID == 0;
	}

	/// <summary>
	/// Evolution needs the enchant limit reached.
	/// </summary>
	public bool IsEvolutionAble()
	{
		return !IsMaxEvolution() && IsLimitMax();
	}

	/// <summary>
	/// The hero itself is ready: full enchant and full level.
	/// </summary>
	public bool IsAbleToEvolve()
	{
		return IsEvolutionAble() && IsMaxLevel();
	}

	/// <summary>
	/// Materials: other free heroes of the same grade, themselves at full level and enchant.
	/// </summary>
	public List<HeroData> GetEvolutionHeroList()
	{
		List<HeroData> list = new List<HeroData>();
		foreach (HeroData hero in GetFreeHeroes())
		{
			if (hero.m_HeroXML.Hero_Grade == m_HeroXML.Hero_Grade && hero.IsMaxLevel() && hero.IsLimitMax())
				list.Add(hero);
		}
		return list;
	}

	/// <summary>
	/// Materials: every other free hero; the success rate depends on its grade.
	/// </summary>
	public List<HeroData> GetEnchantHeroList()
	{
		return GetFreeHeroes();
	}

	// Heroes other than this one that stand nowhere and are neither rented nor the main hero.
	private List<HeroData> GetFreeHeroes()
	{
		List<HeroData> list = new List<HeroData>();
		foreach (HeroData hero in HeroMng.GetInstance().GetHeroList())
		{
			if (hero.iHandle == iHandle || hero.iFloorNum != -1 || hero.iAtkslot != -1 || hero.bRent || hero.bMainHero)
				continue;
			list.Add(hero);
		}
		return list;
	}
}
