/*
 * Static stat formulas that scale a base value by hero or gear level and by enchant level. The
 * hero methods pick a per-level factor from the hero role, with a slightly higher factor for the
 * one hero type paired with that role in the switch. The HP, attack and defense methods then apply
 * the same shape: base, plus base times factor times (level - 1), plus base times enchant factor
 * times enchant squared. The gear methods use fixed factors in a similar shape. No state is kept,
 * so the methods can be called in any order.
 */
using UnityEngine;

public class StatusCalculator : MonoBehaviour
{
    public static float GetHeroLevelDataHP(HeroMng.HERO_ROLE role, HeroMng.HERO_TYPE type, int nLevel, float fValue, int nEnchantLv)
    {
        // Both factors start at 1.0 and keep that value only for a role that matches none of the
        // cases. In that case each level adds the whole base value again.
        float fLvFactor = 1.0f;
        float fEnchLvFactor = 1.0f;

        switch (role)
        {
            case HeroMng.HERO_ROLE.Defender:
                // Golem defenders get 0.017 per level and other defenders 0.016. In every other
                // role the paired type gets 0.016 and the rest 0.015. The enchant factor is 0.01
                // in all branches.
                if (type == HeroMng.HERO_TYPE.Golem)
                {
                    fLvFactor = 0.017f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Fighter:
                if (type == HeroMng.HERO_TYPE.Human)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Hunter:
                if (type == HeroMng.HERO_TYPE.Fairy)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Ranger:
                if (type == HeroMng.HERO_TYPE.Dragon)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Rogue:
                if (type == HeroMng.HERO_TYPE.Demigod)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
        }

        // Level 1 with enchant 0 returns fValue unchanged. Example: a Golem defender with base
        // 100, level 11 and enchant 3 gives 100 + 100 * 0.017 * 10 + 100 * 0.01 * 9 = 100 + 17 + 9
        // = 126. A level below 1 makes the level term negative.
        return fValue + fValue * fLvFactor * (nLevel - 1) + (fValue * fEnchLvFactor * Mathf.Pow(nEnchantLv, 2));
    }
    public static float GetHeroLevelDataAttackpower(HeroMng.HERO_ROLE role, HeroMng.HERO_TYPE type, int nLevel, float fValue, int nEnchantLv)
    {
        // Compared with the HP table, defenders are one step lower here (0.016 for Golem, 0.015
        // for others). Hunters and rogues are one step higher (0.017 for Fairy hunters and Demigod
        // rogues, 0.016 for the rest). Fighters and rangers are unchanged.
        float fLvFactor = 1.0f;
        float fEnchLvFactor = 1.0f;

        switch (role)
        {
            case HeroMng.HERO_ROLE.Defender:
                if (type == HeroMng.HERO_TYPE.Golem)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Fighter:
                if (type == HeroMng.HERO_TYPE.Human)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Hunter:
                if (type == HeroMng.HERO_TYPE.Fairy)
                {
                    fLvFactor = 0.017f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Ranger:
                if (type == HeroMng.HERO_TYPE.Dragon)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Rogue:
                if (type == HeroMng.HERO_TYPE.Demigod)
                {
                    fLvFactor = 0.017f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                break;
        }

		return fValue + fValue * fLvFactor * (nLevel - 1) + (fValue * fEnchLvFactor * Mathf.Pow(nEnchantLv, 2));         //HP(공격력)
    }
    public static float GetHeroLevelDataDefensepower(HeroMng.HERO_ROLE role, HeroMng.HERO_TYPE type, int nLevel, float fValue, int nEnchantLv)
	{
        // The factor table here matches GetHeroLevelDataHP case for case.
        float fLvFactor = 1.0f;
        float fEnchLvFactor = 1.0f;

        switch (role)
        {
            case HeroMng.HERO_ROLE.Defender:
                if (type == HeroMng.HERO_TYPE.Golem)
                {
                    fLvFactor = 0.017f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Fighter:
                if (type == HeroMng.HERO_TYPE.Human)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Hunter:
                if (type == HeroMng.HERO_TYPE.Fairy)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Ranger:
                if (type == HeroMng.HERO_TYPE.Dragon)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
            case HeroMng.HERO_ROLE.Rogue:
                if (type == HeroMng.HERO_TYPE.Demigod)
                {
                    fLvFactor = 0.016f;
                    fEnchLvFactor = 0.01f;
                }
                else
                {
                    fLvFactor = 0.015f;
                    fEnchLvFactor = 0.01f;
                }
                break;
        }

        return fValue + fValue * fLvFactor * (nLevel - 1) + (fValue * fEnchLvFactor * Mathf.Pow(nEnchantLv, 2));         //HP(방어력)
    }

    public static float GetHeroLevelDataCriticalRating(HeroMng.HERO_ROLE role, HeroMng.HERO_TYPE type, int nLevel, float fValue, int nEnchantLv)
    {
        // Only rogues get an enchant factor; for every other role the result is fValue unchanged.
        // Level and type are not read at all. Example: a rogue with base 10 and enchant 4 gives 10
        // + 10 * 0.01 * 16 = 11.6.
        float fEnchLvFactor = 0.0f;

        switch (role)
        {
            case HeroMng.HERO_ROLE.Defender:
                break;
            case HeroMng.HERO_ROLE.Fighter:
                break;
            case HeroMng.HERO_ROLE.Hunter:
                break;
            case HeroMng.HERO_ROLE.Ranger:
                break;
            case HeroMng.HERO_ROLE.Rogue:
                fEnchLvFactor = 0.01f;
                break;
        }

        return fValue + (fValue * fEnchLvFactor * Mathf.Pow(nEnchantLv, 2));         //HP(치명타율)
    }
    public static float GetGearDamage(int nLevel, float fValue, int nEnchant)
    {
        float level = 0.015f;
        float val = 0.01f;
        // Same shape as the hero formulas, with a fixed 0.015 per level and 0.01 per squared
        // enchant. Example: base 200, level 5 and enchant 2 give 200 + 200 * 0.015 * 4 + 200 *
        // 0.01 * 4 = 200 + 12 + 8 = 220. nEnchant * nEnchant is an integer multiplication done
        // before the value meets the float.
        float hp = fValue + fValue * level * (nLevel - 1) + (fValue * val * nEnchant * nEnchant);         //HP(공격력)
        return hp;
    }
    public static float GetGearCritical(int nLevel, float fValue, int nEnchant)
    {
        float val = 0.015f;
        // Ignores nLevel; only enchant raises the value, at 0.015 per squared enchant level.
        // Example: base 10 and enchant 4 give 10 + 10 * 0.015 * 16 = 12.4.
        float critical = fValue + fValue * val * nEnchant * nEnchant;         //HP(치명타율)
        return critical;
    }
    public static float GetLevelData(int nLevel, float fValue, int nEnchant, int a, int b)
    {
        return 0.0f;
    }
}
