/*
 * Routes hero-related server replies to handlers: InitProtocolMap keys each protocol name to a
 * method that takes the packet as a Hashtable. Each handler reads fields by key and turns them
 * into numbers through ToString and Parse. It then updates the shared HeroMng and
 * PlayerData.CURRENTPLAYER state and the Floor objects, and refreshes the UI through UIMng.SELF or
 * a message box. A missing key makes ToString throw on null, and a non-numeric value makes Parse
 * throw, so every field a handler reads must be present. Failure replies set resources first, then
 * choose a message by reason code.
 */
using UnityEngine;
using System.Collections;
using System;

public class HeroProcessor : GeneralProcessor
{
    protected override void InitEventMap()
    {
    }

    /// <summary>
    /// Registration uses the indexer, so assigning the same name again replaces its handler; the
    /// last two names are literal strings rather than StringTable constants.
    /// </summary>
    protected override void InitProtocolMap()
    {
        m_ProtocolMap[StringTable.SC_HEROINFO] = ON_SC_HEROINFO;
        m_ProtocolMap[StringTable.SC_HERO_SK_UP] = ON_SC_HERO_SK_UP;
        m_ProtocolMap[StringTable.SC_HERO_SK_UP_FAIL] = ON_SC_HERO_SK_UP_FAIL;
        m_ProtocolMap[StringTable.SC_HERO_FLOOR] = ON_SC_HERO_FLOOR;
        m_ProtocolMap[StringTable.SC_HERO_FLOOR_POP] = ON_SC_HERO_FLOOR_POP;
        m_ProtocolMap[StringTable.SC_ENCHANT] = ON_SC_ENCHANT;
        m_ProtocolMap[StringTable.SC_ENCHANT_FAIL] = ON_SC_ENCHANT_FAIL;
        m_ProtocolMap[StringTable.SC_HERO_EXP] = ON_SC_HERO_EXP;
        m_ProtocolMap[StringTable.SC_HERO_EXP_FAIL] = ON_SC_HERO_EXP_FAIL;
        m_ProtocolMap[StringTable.SC_HERO_MIX] = ON_SC_HERO_MIX;
        m_ProtocolMap[StringTable.SC_HERO_ITEM] = ON_SC_HERO_ITEM;
        m_ProtocolMap[StringTable.SC_EVOLUTION] = ON_SC_EVOLUTION;
        m_ProtocolMap[StringTable.SC_EVOLUTION_FAIL] = ON_SC_EVOLUTION_FAIL;
        m_ProtocolMap[StringTable.SC_HERO_HOLD] = ON_SC_HERO_HOLD;
        m_ProtocolMap["SC_INVEN_HEROINFOS"] = ON_SC_INVEN_HEROINFOS;
        m_ProtocolMap["SC_DELETE_HEROS"] = ON_SC_DELETE_HEROS;
    }

    private void ON_SC_HERO_HOLD(Hashtable GPakcet)
    {
    }


    private void ON_SC_INVEN_HEROINFOS(Hashtable GPakcet)
    {
        // Adds every hero in the HEROS list with the second argument false, whereas the mix and
        // item handlers pass true.
        HeroMng.GetInstance().AddHero((System.Collections.ArrayList)GPakcet["HEROS"], false);
    }

    /// <summary>
    /// Sold heroes (H, handles) leave; FOOD is the total after the sale.
    /// </summary>
    private void ON_SC_DELETE_HEROS(Hashtable GPakcet)
    {
        // Each handle is taken as an object and parsed from its string form, so boxed numbers and
        // numeric strings both work.
        foreach (object handle in (System.Collections.ArrayList)GPakcet["H"])
            HeroMng.GetInstance().RemoveHero(int.Parse(handle.ToString()));
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, StringTable.FOOD);
        UIMng.SELF.PanelHeroInfoUI.ShowSellResult();
    }

    private void ON_SC_HEROINFO(Hashtable GPakcet) //장수1명의상세정보
    {
        // Twelve integer fields and TIME fill the leading arguments. The last three, which the
        // skill-up handler takes from hero.bRent, hero.iLeftSec and hero.lTime, are fixed here to
        // false, -1 and 0L.
        HeroMng.GetInstance().UpdateHeroData(int.Parse(GPakcet[StringTable.HANDLE].ToString()),
                                            int.Parse(GPakcet[StringTable.ID].ToString()),
                                            int.Parse(GPakcet[StringTable.SKILL].ToString()),
                                            int.Parse(GPakcet[StringTable.SKLV].ToString()),
                                            int.Parse(GPakcet[StringTable.USKILL].ToString()),
                                            int.Parse(GPakcet[StringTable.USKLV].ToString()),
                                            int.Parse(GPakcet[StringTable.FLOOR].ToString()),
                                            int.Parse(GPakcet[StringTable.ASLOT].ToString()),
                                            int.Parse(GPakcet[StringTable.LV].ToString()),
                                            int.Parse(GPakcet[StringTable.Exp].ToString()),
                                            int.Parse(GPakcet[StringTable.NExp].ToString()),
                                            int.Parse(GPakcet[StringTable.Limit].ToString()),
                                            long.Parse(GPakcet[StringTable.TIME].ToString()),
                                            false, -1, 0L);
    }

    private void ON_SC_HERO_SK_UP_FAIL(Hashtable GPakcet)
    {
        if (GPakcet[StringTable.RS].ToString().Equals(StringTable.RS))
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1994,
                                                                                    ConstValueTable.GetInstance().GetHeroSkillOpenLevel().ToString()));
        }
    }

    private void ON_SC_HERO_SK_UP(Hashtable GPakcet) //장수 스킬업그레이드
    {
        // bool.Parse accepts True or False in any letter case and throws on anything else.
        bool bSuccess = bool.Parse(GPakcet[StringTable.SUCC].ToString());
        int key = int.Parse(GPakcet[StringTable.BASE].ToString());
        // Food, gold and CR are refreshed from the packet whether or not the upgrade succeeded.
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] {StringTable.FOOD, StringTable.GOLD, StringTable.CR});

        HeroData hero = HeroMng.GetInstance().GetHeroInfoHandle(key);
        // The skill named by Sk decides which pair is replaced. A user skill replaces the fifth
        // and sixth arguments, and any other skill replaces the third and fourth; every other
        // field is copied from the current hero.
        bool bIsUserSkill = SkillTable.GetInstance().GetSkillType(int.Parse(GPakcet["Sk"].ToString())) == SkillType.USER ? true : false;
        if (bSuccess)
        {
            if (bIsUserSkill)
            {
                HeroMng.GetInstance().UpdateHeroData(hero.iHandle, hero.GetMoveId(), hero.iSkillID, hero.iSkillLv,
                                                        int.Parse(GPakcet[StringTable.Sk].ToString()), int.Parse(GPakcet[StringTable.SkLV].ToString()), hero.iFloorNum, hero.iAtkslot,
                                                        hero.iLV, hero.iExp, hero.iExpNext, hero.iLimit, hero.lMakeTime, hero.bRent, hero.iLeftSec, hero.lTime);

                // A changed user skill is reapplied on the floor at stair 3, the same floor index
                // where evolution re-places a hero only if it has a user skill.
                Floor m_floor = Floor.GetFloorByStair(3);
                m_floor.SetUserSkill();//유저스킬 재설정
            }
            else
            {
                HeroMng.GetInstance().UpdateHeroData(hero.iHandle, hero.GetMoveId(), int.Parse(GPakcet[StringTable.Sk].ToString()), int.Parse(GPakcet[StringTable.SkLV].ToString()), hero.iUserSkillID, hero.iUserSkillLv,
                                                        hero.iFloorNum, hero.iAtkslot, hero.iLV, hero.iExp, hero.iExpNext, hero.iLimit, hero.lMakeTime, hero.bRent, hero.iLeftSec, hero.lTime);
            }
            // On success the effect, floor power and player hero power are updated; on failure
            // only ShowHeroSfx(false) runs, while UpdateHeroManage runs in both cases.
            UIMng.SELF.ShowHeroSfx(true);
            HeroMng.GetInstance().UpdateFloorPower(hero);
			PlayerData.CURRENTPLAYER.AddHeroPower(key, true);
        }
        else
        {
            UIMng.SELF.ShowHeroSfx(false);
        }
        UIMng.SELF.UpdateHeroManage(hero);
    }

    private void ON_SC_HERO_FLOOR(Hashtable GPakcet) //Floor에 장수를 넣는다.
    {
        Floor m_floor = Floor.GetFloorByStair(int.Parse(GPakcet[StringTable.Floor].ToString()));

        // An unknown floor returns before HideFloorBatch, so the batch UI stays open; an unknown
        // hero still closes it without touching the floor.
        if (m_floor == null) return;
        int key = int.Parse(GPakcet[StringTable.Handle].ToString());
        HeroData heroData = HeroMng.GetInstance().GetHeroInfoHandle(key);

        if (heroData != null)
        {
            // HeroMng records the placement before the floor adds the hero and rebuilds its
            // buttons.
            HeroMng.GetInstance().FloorInsert(key, m_floor.GetFloorIndex());
            m_floor.AddHero(heroData, true);
            m_floor.updateHeroButtons();
        }

        UIMng.SELF.HideFloorBatch();
    }

    private void ON_SC_HERO_FLOOR_POP(Hashtable GPakcet) //Floor에 장수를 뺀다.
    {
        Floor m_floor = Floor.GetFloorByStair(int.Parse(GPakcet[StringTable.Floor].ToString()));
        if (m_floor == null) return;
        // Popping mirrors insertion: the floor clears the hero first, then HeroMng drops the
        // placement.
        m_floor.ClearSummonHero(int.Parse(GPakcet[StringTable.Handle].ToString()));
        HeroMng.GetInstance().FloorPop(int.Parse(GPakcet[StringTable.Handle].ToString()));

        UIMng.SELF.HideFloorBatch();
        m_floor.updateHeroButtons();
    }

    private void ON_SC_ENCHANT(Hashtable GPakcet)
    {
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] {StringTable.GOLD, StringTable.FOOD});
        int targetHandle = int.Parse(GPakcet[StringTable.THANDLE].ToString());
        // The target is looked up before the material hero, MHANDLE, is removed. The material is
        // removed whatever SetEnchant returns, but the UI and floor power change only when it
        // returns true.
        HeroData targetHero = HeroMng.GetInstance().GetHeroInfoHandle(targetHandle);
        HeroMng.GetInstance().RemoveHero(int.Parse(GPakcet[StringTable.MHANDLE].ToString()));
        if (HeroMng.GetInstance().SetEnchant(targetHandle))
        {
            UIMng.SELF.UpdateHeroManage(targetHero);
            UIMng.SELF.ShowHeroSfx(true);
            HeroMng.GetInstance().UpdateFloorPower(targetHero);
        }
    }

    private void ON_SC_ENCHANT_FAIL(Hashtable GPakcet)
    {
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] {StringTable.GOLD, StringTable.FOOD});
        int reasonCode = int.Parse(GPakcet[StringTable.REASON].ToString());
        // Reasons 0 and 1 share one message, and 2 to 5 each have their own. Reason 6 shows no
        // message but removes the material hero and calls ShowHeroSfx(false), and 7 formats in the
        // enchant level. Any other code does nothing.
        if (reasonCode == 0 || reasonCode == 1)
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1677));
        }
        else if (reasonCode == 2) //돈 부족
        {
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1174));
        }
        else if (reasonCode == 3)
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1692));
        }
        else if (reasonCode == 4)
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1693));
        }
        else if (reasonCode == 5)
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1694, ConstValueTable.GetInstance().GetMaxEnchant().ToString()));
        }
        else if (reasonCode == 6)
        {
            HeroMng.GetInstance().RemoveHero(int.Parse(GPakcet[StringTable.MHANDLE].ToString()));
            UIMng.SELF.UpdateHeroManage(HeroMng.GetInstance().GetHeroInfoHandle(int.Parse(GPakcet[StringTable.THANDLE].ToString())));
            UIMng.SELF.ShowHeroSfx(false);
        }
        else if (reasonCode == 7)
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1992, ConstValueTable.GetInstance().GetEnchantLevel().ToString()));
        }
    }

    private void ON_SC_HERO_EXP(Hashtable GPakcet)
    {
        int iTargetHandle = int.Parse(GPakcet[StringTable.HANDLE].ToString());
        HeroData targetHero = HeroMng.GetInstance().GetHeroInfoHandle(iTargetHandle);
        // FOOD from the packet goes to UseFood before the experience fields are applied.
        PlayerData.CURRENTPLAYER.UseFood(int.Parse(GPakcet[StringTable.FOOD].ToString()));
        if (HeroMng.GetInstance().SetHeroExp(iTargetHandle, int.Parse(GPakcet[StringTable.HEXP].ToString()), int.Parse(GPakcet[StringTable.NEXP].ToString()), int.Parse(GPakcet[StringTable.HLV].ToString())))
        {
            // Contains lets any value holding True count, True itself included, while False does
            // not; the UI and power updates need both this and SetHeroExp returning true.
            if (GPakcet[StringTable.BUP].ToString().Contains("True"))
            {
                UIMng.SELF.UpdateHeroManage(targetHero);
                UIMng.SELF.ShowHeroSfx(true);
                HeroMng.GetInstance().UpdateFloorPower(targetHero);
				PlayerData.CURRENTPLAYER.AddHeroPower (iTargetHandle, true);
            }
        }
    }

    private void ON_SC_HERO_EXP_FAIL(Hashtable GPakcet)
    {
        // Only a reason equal to the LV constant produces a message, formatted with
        // GetHeroLvUpLevel.
        if (GPakcet[StringTable.RS].ToString().Equals(StringTable.LV))
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1991, ConstValueTable.GetInstance().GetHeroLvUpLevel().ToString()));
        }
    }


    private void ON_SC_HERO_MIX(Hashtable GPakcet)
    {
        // The new hero from HINFO is added before the three materials Handle1 to Handle3 are
        // removed, and only then is the mix result shown.
        HeroMng.GetInstance().AddHero((System.Collections.ArrayList)GPakcet[StringTable.HINFO], true);
        HeroMng.GetInstance().RemoveHero(int.Parse(GPakcet["Handle1"].ToString()));
        HeroMng.GetInstance().RemoveHero(int.Parse(GPakcet["Handle2"].ToString()));
        HeroMng.GetInstance().RemoveHero(int.Parse(GPakcet["Handle3"].ToString()));

        UIMng.SELF.ShowHeroGacha(HeroGacha.GachaType.MIX, true);
    }

    private void ON_SC_HERO_ITEM(Hashtable GPakcet)
    {
        HeroMng.GetInstance().AddHero((System.Collections.ArrayList)GPakcet[StringTable.HINFO], true);

        // An item draw sets the shop pull count to 1 before the result is shown.
        ShopMng.SELF.ShopData.SetPullCount(1);

        UIMng.SELF.ShowHeroGacha(HeroGacha.GachaType.ITEM, true);
    }

    private void ON_SC_EVOLUTION(Hashtable GPakcet)
    {
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] {StringTable.GOLD, StringTable.FOOD, StringTable.CR});
        int handle = -1;
        // Only the last HINFO entry's handle survives the loop; with an empty list, handle stays
        // -1.
        foreach (Hashtable hinfo in (System.Collections.ArrayList)GPakcet[StringTable.HINFO])
        {
            handle = int.Parse(hinfo[StringTable.HANDLE].ToString());
        }
        UIMng.SELF.ShowHeroEvolutionResult(HeroCombineResult.CALL_TYPE.HERO, handle);
        // The result names the hero before the update; its card then shows the evolved hero.
        HeroMng.GetInstance().UpdateHero((System.Collections.ArrayList)GPakcet[StringTable.HINFO]);
        UIMng.SELF.PanelHeroCombineResultUI.transform.FindChild("HeroCardRoot").GetComponentInChildren<HeroCard>().SetCardData(HeroMng.GetInstance().GetHeroInfoHandle(handle));
        
        PanelHeroInfo.m_NowHandle = handle;
        // OLD HERODATA
        HeroData oldHero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
        // A hero on a floor (iFloorNum not -1) is taken off and then put back. On index 3 it
        // returns only if it has a user skill; on any other floor it always returns. If the floor
        // is not found the method returns here, skipping the material removal, view refresh and
        // power updates below.
        if (oldHero.iFloorNum != -1)
        {
            Floor m_floor = Floor.GetFloorByStair(oldHero.iFloorNum);
            if (m_floor == null)
            {
                return;
            }
            m_floor.ClearSummonHero(oldHero.iHandle);
            HeroMng.GetInstance().FloorPop(oldHero.iHandle);
            // NEW HERODATA
            HeroData newHero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
            if (newHero != null)
            {
                // 천장에 UserSkill 진급으로 생긴경우 편성
                if (m_floor.GetFloorIndex() == 3 && newHero.iUserSkillID != 0)
                {
                    HeroMng.GetInstance().FloorInsert(handle, m_floor.GetFloorIndex());
                    m_floor.AddHero(newHero, true);
                }
                else if (m_floor.GetFloorIndex() != 3)
                {
                    HeroMng.GetInstance().FloorInsert(handle, m_floor.GetFloorIndex());
                    m_floor.AddHero(newHero, true);
                }

                // 버프 초기화
                m_floor.updateHeroButtons();
            }
        }
        
        // The material hero is removed only after the floor is settled, and the view reopened
        // follows PanelHeroManage.m_Call; NONE refreshes nothing.
        HeroMng.GetInstance().RemoveHero(int.Parse(GPakcet[StringTable.MATERIAL].ToString()));
        switch (PanelHeroManage.m_Call)
        {
            case PanelHeroManage.CALL_TYPE.DETAIL:
                UIMng.SELF.ShowHeroDetail(HeroMng.GetInstance().GetHeroInfoHandle(handle));
                break;
            case PanelHeroManage.CALL_TYPE.LIST:
                UIMng.SELF.ShowHeroList(PanelHeroInfo.HERO_TAB.NONE);
                break;
            case PanelHeroManage.CALL_TYPE.NONE:
                break;
        }

        HeroMng.GetInstance().UpdateFloorPower(oldHero);
		PlayerData.CURRENTPLAYER.AddHeroPower(handle, true);
    }

    private void ON_SC_EVOLUTION_FAIL(Hashtable GPakcet)
    {
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] {StringTable.GOLD, StringTable.FOOD, StringTable.CR});
        int reasonCode = int.Parse(GPakcet[StringTable.REASON].ToString());
        // Reasons 0, 1, 2 and 7 show a message, 3 to 6 only write an error log, and any other code
        // does nothing; resources are set before this in every case.
        if (reasonCode == 0)
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1128));
        }
        else if (reasonCode == 1)
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1277));
        }
        else if (reasonCode == 2) //돈 부족
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1174));
        }
        else if (reasonCode == 3)
        {
            Debug.LogError("GameMng.SC_EVOLUTION_FAIL reason 3 카드종류가 다름");
        }
        else if (reasonCode == 4)
        {
            Debug.LogError("GameMng.SC_EVOLUTION_FAIL reason 4 진화 불가능 카드");
        }
        else if (reasonCode == 5)
        {
            Debug.LogError("GameMng.SC_EVOLUTION_FAIL reason 5 레벨 모자름");
        }
        else if (reasonCode == 6)
        {
            Debug.LogError("GameMng.SC_EVOLUTION_FAIL reason 4 강화 모자름");
        }
        else if (reasonCode == 7)
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1993, ConstValueTable.GetInstance().GetEvolutionLevel().ToString()));
        }
    }
}
