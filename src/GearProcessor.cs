/*
 * Maps twelve server protocol names to handlers for gear level-up, enchant, evolution mix,
 * experience, selling and inventory packets. Success handlers copy currency fields into the player
 * with SetProperties, rewrite the gear's row through UpdateGearTable, refresh the gear panel and,
 * for level-up, enchant and mix, recompute floor power through UpdateFloorPower. Failure handlers
 * with RS equal to LV show a message filled with a threshold from ConstValueTable; any other RS
 * shows nothing.
 */
using System.Collections;
using UnityEngine;

public class GearProcessor : GeneralProcessor
{
    #region Implementation of GeneralProcessor
    protected override void InitEventMap()
    {

    }

    protected override void InitProtocolMap()
    {
        m_ProtocolMap["SC_GEARLV"] = new ProtocolHandler(ON_SC_GEARLV);
        m_ProtocolMap["SC_GEARLV_FAIL"] = new ProtocolHandler(ON_SC_GEARLV_FAIL);
        m_ProtocolMap["SC_GEAR_ENCHANT"] = new ProtocolHandler(ON_SC_GEAR_ENCHANT);
        m_ProtocolMap["SC_GEAR_ENCHANT_FAIL"] = new ProtocolHandler(ON_SC_GEAR_ENCHANT_FAIL);
        m_ProtocolMap["SC_GEAR_ENC_FAIL"] = new ProtocolHandler(ON_SC_GEAR_ENC_FAIL);
        m_ProtocolMap["SC_GEAREXPS"] = new ProtocolHandler(ON_SC_GEAREXPS);
        m_ProtocolMap["SC_GEAR_ITEM"] = new ProtocolHandler(ON_SC_GEAR_ITEM);
        m_ProtocolMap["SC_GEARMIX"] = new ProtocolHandler(ON_SC_GEARMIX);
        m_ProtocolMap["SC_GEARMIX_FAIL"] = new ProtocolHandler(ON_SC_GEARMIX_FAIL);
        m_ProtocolMap["SC_GEARMAXLVUP_FLOOR"] = new ProtocolHandler(ON_SC_GEARMAXLVUP_FLOOR);
        m_ProtocolMap["SC_SELLGEAR"] = new ProtocolHandler(ON_SC_SELLGEAR);
        m_ProtocolMap["SC_INVEN_GEARINFOS"] = new ProtocolHandler(ON_SC_INVEN_GEARINFOS);
    }

    #region Callback Handler
    private void ON_SC_GEARLV(Hashtable GPakcet)
    {
        // A handle of 0 ends the handler before gold or the table changes. The level and both exp
        // values come from the packet while the enchant value is carried over from the record.
        if (int.Parse(GPakcet["GearHandle"].ToString()) == 0) return;
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] { "GOLD" });
        GearMng.GearData stGear = GearMng.GetInstance().GetGearInfoHandle(int.Parse(GPakcet["GearHandle"].ToString()));

		GearMng.GetInstance().UpdateGearTable(stGear.iHandle, int.Parse(GPakcet["LV"].ToString()), stGear.LimitLogic, int.Parse(GPakcet["NOWEXP"].ToString()), int.Parse(GPakcet["NEXTEXP"].ToString()));
		UIMng.SELF.UpdateGearManage(stGear);
        UIMng.SELF.ShowGearSfx(true);
        GearMng.GetInstance().UpdateFloorPower(stGear);
    }
    private void ON_SC_GEARLV_FAIL(Hashtable GPakcet)
    {
        if (GPakcet["RS"].ToString().Equals("LV"))
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(20009, ConstValueTable.GetInstance().GetGearLvUpLevel().ToString()));
        }
    }
    /// <summary>
    /// A TGEAR of 0 is ignored. When USEITEM is false the MGEAR material gear is removed from
    /// GearMng. ENCHANT is written into the slot ON_SC_GEARLV fills from LimitLogic, the level is
    /// kept and -1 goes into both exp arguments.
    /// </summary>
    private void ON_SC_GEAR_ENCHANT(Hashtable GPakcet)
    {
        if (int.Parse(GPakcet["TGEAR"].ToString()) == 0) return;
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] { "FOOD", "GOLD" });
        if (!bool.Parse(GPakcet["USEITEM"].ToString()))
            GearMng.GetInstance().RemoveGear(int.Parse(GPakcet["MGEAR"].ToString()));
        GearMng.GearData stGear = GearMng.GetInstance().GetGearInfoHandle(int.Parse(GPakcet["TGEAR"].ToString()));
        GearMng.GetInstance().UpdateGearTable(stGear.iHandle, stGear.LvLogic, int.Parse(GPakcet["ENCHANT"].ToString()), -1, -1);
		UIMng.SELF.UpdateGearManage(stGear);
        UIMng.SELF.ShowGearSfx(true);
        GearMng.GetInstance().UpdateFloorPower(stGear);
    }
    /// <summary>
    /// Charges FOOD and GOLD, consumes the material and writes ENCHANT exactly as the success
    /// handler does, but plays the effect with false and leaves floor power alone.
    /// </summary>
    private void ON_SC_GEAR_ENCHANT_FAIL(Hashtable GPakcet)
    {
        if (int.Parse(GPakcet["TGEAR"].ToString()) == 0) return;
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] { "FOOD", "GOLD" });
        if (!bool.Parse(GPakcet["USEITEM"].ToString())) GearMng.GetInstance().RemoveGear(int.Parse(GPakcet["MGEAR"].ToString()));
        GearMng.GearData stGear = GearMng.GetInstance().GetGearInfoHandle(int.Parse(GPakcet["TGEAR"].ToString()));
        GearMng.GetInstance().UpdateGearTable(stGear.iHandle, stGear.LvLogic, int.Parse(GPakcet["ENCHANT"].ToString()), -1, -1);

		UIMng.SELF.UpdateGearManage(stGear);
        UIMng.SELF.ShowGearSfx(false);
    }
    private void ON_SC_GEAR_ENC_FAIL(Hashtable GPakcet)
    {
        if (GPakcet["RS"].ToString().Equals("LV"))
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(20010, ConstValueTable.GetInstance().GetEnchantLevel().ToString()));
        }
    }

    private void ON_SC_GEAREXPS(Hashtable GPakcet)
    {
        ArrayList arInfo = (ArrayList)GPakcet["GINFO"];
        // Each entry names a floor, a gear handle and an exp value; a gear with no live object on
        // that floor is skipped, since a missing or destroyed Unity object tests false.
        foreach (Hashtable GEAR in arInfo)
        {
            int ForIndex = int.Parse(GEAR["FloorID"].ToString());
            int Handle = int.Parse(GEAR["GearHandle"].ToString());
            int iExp = int.Parse(GEAR["EXP"].ToString());
            GameObject pObj = Floor.GetFloorByStair(ForIndex).GetGear(Handle);
            if (pObj)
                pObj.GetComponent<IGear>().SetGearExp(iExp);
        }
    }

    /// <summary>
    /// Inventory and item packets both add their GINFO list to the gear bag the same way.
    /// </summary>
    private void ON_SC_INVEN_GEARINFOS(Hashtable GPakcet)
    {
        GearMng.GetInstance().AddGearBag((ArrayList)GPakcet["GINFO"]);
    }

    private void ON_SC_GEAR_ITEM(Hashtable GPakcet)
    {
        GearMng.GetInstance().AddGearBag((ArrayList)GPakcet["GINFO"]);
    }

    private void ON_SC_GEARMIX(Hashtable GPakcet)
    {
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] { "GOLD", "FOOD"});
        GearMng.GearData stGear;
        GearMng.GetInstance().AddGearBag((ArrayList)GPakcet["NEWGEAR"]);

        // GearHandle ends as the handle of the last NEWGEAR entry, e.g. entries 101 and 102 leave
        // 102; an empty list leaves -1. The key here is GEARHANDLE in capitals, unlike GearHandle
        // elsewhere.
        int GearHandle = -1;
        foreach (Hashtable GEAR in ((ArrayList)GPakcet["NEWGEAR"]))
        {
            GearHandle = int.Parse(GEAR["GEARHANDLE"].ToString());
        }        
        UIMng.SELF.ShowHeroEvolutionResult(HeroCombineResult.CALL_TYPE.GEAR, int.Parse(GPakcet["TARGET"].ToString()));
        PanelGearInfo.m_NowHandle = int.Parse(GPakcet["TARGET"].ToString());

        stGear = GearMng.GetInstance().GetGearInfoHandle(int.Parse(GPakcet["TARGET"].ToString()));
        // For a placed target (floor index not 255), its floor and position are saved, its object
        // and power removed, and the new gear takes the same floor, position and power before
        // floor power is recomputed.
        if (stGear.iFloorIndex != 255)
        {
            int iFloorIndex = stGear.iFloorIndex;
            float fPos = stGear.fGearPos;
            Floor floor = Floor.GetFloorByStair(stGear.iFloorIndex);
            floor.ForceDestroyGear(int.Parse(GPakcet["TARGET"].ToString()));
            PlayerData.CURRENTPLAYER.DeleteGearPower(int.Parse(GPakcet["TARGET"].ToString()));

            GearMng.GearData stNewGear = GearMng.GetInstance().GetGearInfoHandle(GearHandle);
            GearMng.GetInstance().UpdateGearPosition(GearHandle,iFloorIndex,fPos);
            floor.AddEvolutionGear(stNewGear.iHandle, stNewGear.iID, stNewGear.LvLogic, stNewGear.LimitLogic, fPos, (int)stNewGear.m_GearXML.GearGrade);
            PlayerData.CURRENTPLAYER.AddGearPower(GearHandle);
            GearMng.GetInstance().UpdateFloorPower(stNewGear);
        }

        // Target and material records are removed only after the floor swap, which still reads the
        // target's record.
        GearMng.GetInstance().RemoveGear(int.Parse(GPakcet["TARGET"].ToString()));
        GearMng.GetInstance().RemoveGear(int.Parse(GPakcet["MATERIAL"].ToString()));
        // The caller recorded in PanelGearManage.m_Call picks the follow-up view: DETAIL shows the
        // new gear, LIST reopens the full list, NONE shows nothing.
        switch (PanelGearManage.m_Call)
        {
            case PanelGearManage.CALL_TYPE.DETAIL:
                UIMng.SELF.ShowGearDetail(GearMng.GetInstance().GetGearInfoHandle(GearHandle));
                break;
            case PanelGearManage.CALL_TYPE.LIST:
                UIMng.SELF.ShowGearList(PanelGearInfo.GEAR_TAB.NONE);
                break;
            case PanelGearManage.CALL_TYPE.NONE:
                break;
        }
    }

    private void ON_SC_GEARMIX_FAIL(Hashtable GPakcet)
    {
        if (GPakcet["RS"].ToString().Equals("LV"))
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(20011, ConstValueTable.GetInstance().GetEvolutionLevel().ToString()));
        }
    }

    private void ON_SC_GEARMAXLVUP_FLOOR(Hashtable GPakcet)
    {
        int iHandle = int.Parse(GPakcet["HANDLE"].ToString());
        int iFloor = int.Parse(GPakcet["FLOOR"].ToString());
        // GearRepositionSet runs before the packet check, so it happens even for an error packet.
        // A -1 handle or floor logs an error; otherwise the gear's object, if alive, levels up
        // straight to its end level.
        ObjectArrangeControl.GetInstance().GearRepositionSet();
        if (iHandle == -1 || iFloor == -1)
        {
            Debug.LogError("GameMng.SC_GEARMAXLVUP_FLOOR Packet Error");
        }
        else
        {
            GameObject pObj = Floor.GetFloorByStair(iFloor).GetGear(iHandle);
            if(pObj)
                pObj.GetComponent<IGear>().OnLevelUp(pObj.GetComponent<IGear>().GetEndLevel(),false,0);
        }        
    }

	private void ON_SC_SELLGEAR(Hashtable GPakcet)
    {
		ArrayList arSellFinishHandles = (ArrayList)GPakcet["GLIST"];

		// Every handle in GLIST is sold in GearMng before the result panel is shown.
		foreach (object oHandle in arSellFinishHandles) 
		{
			GearMng.GetInstance ().SellGear (int.Parse (oHandle.ToString ()));
		}
		    
		UIMng.SELF.PanelGearInfoUI.ShowSellResult();
        // GOLD replaces the player's gold rather than adding to it.
        PlayerData.CURRENTPLAYER.Gold = int.Parse(GPakcet["GOLD"].ToString());
    }
    #endregion

    #endregion
}
