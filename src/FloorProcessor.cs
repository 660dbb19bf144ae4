/*
 * Maps seven server protocol names to handlers that read a Hashtable packet, parse values from
 * their ToString text and push them into FloorMng, GearMng, scene Floor objects, the player's gear
 * power and the UI. The gear-move and replace handlers keep a gear's GearMng record, its object on
 * a Floor and its power on the player in step, and their order matters where a record is read
 * before it is changed.
 */
using System.Collections;
using UnityEngine;

public class FloorProcessor : GeneralProcessor
{
    #region Implementation of GeneralProcessor
    protected override void InitEventMap()
    {
    }

    protected override void InitProtocolMap()
    {
        m_ProtocolMap["SC_MOVE_GEAR"] = new ProtocolHandler(ON_SC_MOVE_GEAR);
        m_ProtocolMap["SC_MOVE_GEAR_FAILED"] = new ProtocolHandler(ON_SC_MOVE_GEAR_FAILED);
        m_ProtocolMap["SC_GEAR_FLOOR_REPLACE"] = new ProtocolHandler(ON_SC_GEAR_FLOOR_REPLACE);
        m_ProtocolMap["SC_FLOOR_HEROINFOS"] = new ProtocolHandler(ON_SC_FLOOR_HEROINFOS);
        m_ProtocolMap["SC_FLOORINFOS"] = new ProtocolHandler(ON_SC_FLOORINFOS);
        m_ProtocolMap["SC_GEARINFOS"] = new ProtocolHandler(ON_SC_GEARINFOS);
        m_ProtocolMap["SC_MAKEDONEFLOOR"] = new ProtocolHandler(ON_SC_MAKEDONEFLOOR);
    }
    
    private void ON_SC_GEARINFOS(Hashtable GPakcet)
    {
        FloorMng.SELF.SetMyFloorGears(GPakcet);
    }
    /// <summary>
    /// With bAble "True" the floor is built: Gold and CR are the totals after paying, and the new
    /// floor joins the table and the grid.
    /// </summary>
    private void ON_SC_MAKEDONEFLOOR(Hashtable GPakcet)
    {
        // The flag is matched as text, so any value containing "True" passes; otherwise the
        // handler returns before Gold, CR or the floor table change.
        if (!GPakcet["bAble"].ToString().Contains("True")) return;
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, "Gold", "CR");
        int nFloor = int.Parse(GPakcet["Floor"].ToString());
        // The floor number fills both FloorData arguments, e.g. Floor 7 gives FloorData(7, 7); the
        // table gets it before the grid.
        FloorData data = new FloorData(nFloor, nFloor);
        FloorMng.SELF.GetFloorTableData().AddFloor(data, false);
        UIMng.SELF.m_floorGrid.AddFloor_GUARDIAN(data);
    }
    private void ON_SC_FLOORINFOS(Hashtable GPakcet)
    {
        FloorMng.SELF.SetMyFloorInfos(GPakcet);
    }
    private void ON_SC_FLOOR_HEROINFOS(Hashtable GPakcet)
    {
        FloorMng.SELF.SetMyFloorHeros(GPakcet);
        // The go-home heroes after a fight: the main scene comes back and the loading ends.
        if (GameMng.GAME_TYPE == GAMETYPE.GameType.RESTORE && FloorMng.SELF.GetFloorTableData().DataLoadFinished())
        {
            SceneMng.GetInstance().DoEnterMainScene();
            // Progress is forced to its total before the loading image is destroyed.
            SceneMng.m_nCurrentLoading = SceneMng.m_nTotalLoading;
            SceneMng.GetInstance().DestroyLoadingImage();
        }
    }

    /// <summary>
    /// BEFORE and AFTER are compared with each other and with 255 to pick one path: 3 to 255
    /// finishes removal on floor 3 and deletes the gear's power, 255 to 5 starts building on floor
    /// 5 and adds power, 3 to 5 finishes removal on 3 and starts building on 5 with power
    /// unchanged, and 5 to 5 repositions in place.
    /// </summary>
    private void ON_SC_MOVE_GEAR(Hashtable GPakcet)
    {
        int BEFORE = int.Parse(GPakcet["BEFORE"].ToString());
        int AFTER = int.Parse(GPakcet["AFTER"].ToString());
        int iHandle = int.Parse(GPakcet["GearHandle"].ToString());
        float GEARPOS = float.Parse(GPakcet["GEARPOS"].ToString());
        TouchMng.GetInstance().NextStep();
        GearMng.GetInstance().UpdateGearPosition(iHandle, AFTER, GEARPOS);
        GearMng.GearData stGear = GearMng.GetInstance().GetGearInfoHandle(int.Parse(GPakcet["GearHandle"].ToString()));
        if (BEFORE != 255 && AFTER == 255)		//지상에서 철거		
        {
            Floor floor = Floor.GetFloorByStair(BEFORE);
            floor.SetDestoyGearFinish(iHandle);
            PlayerData.CURRENTPLAYER.DeleteGearPower(iHandle);
        }
        else if (AFTER != 255 && BEFORE != AFTER)			//지상이 아니면서 층이 다름		
        {
            if (BEFORE == 255)	//지상에서 층으로		
            {
                Floor floor = Floor.GetFloorByStair(AFTER);
                floor.GearMakeStart(iHandle);
                PlayerData.CURRENTPLAYER.AddGearPower(iHandle);
            }
            else//지상이 아닌 층에서 층으로
            {
                Floor floor = Floor.GetFloorByStair(BEFORE);
                floor.SetDestoyGearFinish(iHandle);

                floor = Floor.GetFloorByStair(AFTER);
                floor.GearMakeStart(iHandle);
            }
        }
        else if (BEFORE == AFTER)//위치만 변경
        {
            Floor floor = Floor.GetFloorByStair(AFTER);
            floor.SetRepositionGear(iHandle,GEARPOS);
            ObjectArrangeControl.GetInstance().GearRepositionSet();
            // After the new position is set, the gear's object is force-destroyed and re-added
            // from stGear, so the floor rebuilds the object from the record rather than moving it.
            floor.ForceDestroyGear(iHandle);
            floor.AddGear(stGear);

        }
		UIMng.SELF.HideFloorBatch();								
    }
    
    /// <summary>
    /// The arrange control, floor menus and floor batch are reset before the packet is read, so the
    /// UI is cleared even if a later parse throws. Err 1 drops the gear entirely; Err 2 and 4 show
    /// the same string; any other Err shows nothing.
    /// </summary>
    private void ON_SC_MOVE_GEAR_FAILED(Hashtable GPacket)
    {
        ObjectArrangeControl.GetInstance().RemoveControlObject();
        ObjectArrangeControl.GetInstance().Reset();
        FloorMenu.GetInstance().ResetAllFloorMenu();
        UIMng.SELF.HideFloorBatch();
        int Err = int.Parse(GPacket["Err"].ToString());
        int iHandle = int.Parse(GPacket["GearHandle"].ToString());
        // This local is named Floor and hides the Floor class for the rest of the method, which is
        // why the Err 1 branch writes global::Floor.
        int Floor = int.Parse(GPacket["Floor"].ToString());
        float GEARPOS = float.Parse(GPacket["GEARPOS"].ToString());
        switch (Err)
        {
            case 1:
                GearMng.GearData stItem = GearMng.GetInstance().GetGearInfoHandle(iHandle);
                if (stItem != null)
                {
                    // A gear placed on a floor is also removed from FloorMng, its object and the
                    // player's power; either way its GearMng record is removed last.
                    if(stItem.iFloorIndex != 255)
                    {
                        global::Floor floor = global::Floor.GetFloorByStair(stItem.iFloorIndex);
                        FloorMng.SELF.RemoveFloorGear(stItem);
                        floor.ForceDestroyGear(stItem.iHandle);
                        PlayerData.CURRENTPLAYER.DeleteGearPower(stItem.iHandle);
                    }
                    GearMng.GetInstance().RemoveGear(stItem.iHandle);
                }
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28303) );
                break;
            case 2:
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28304));
                break;
            case 3:
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28305));
                break;
            case 4:
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28304) );
                break;
        }
    }
    
    private void ON_SC_GEAR_FLOOR_REPLACE(Hashtable GPakcet)
    {
        // GearHandle2's old floor is looked up before UpdateGearPosition below overwrites its
        // floor index; if no floor is found, nothing is destroyed there.
        Floor floor = global::Floor.GetFloorByStair(GearMng.GetInstance().GetGearInfoHandle(int.Parse(GPakcet["GearHandle2"].ToString())).iFloorIndex);
        if (floor != null)
        {
            floor.ForceDestroyGear(int.Parse(GPakcet["GearHandle2"].ToString()));
        }
        floor = global::Floor.GetFloorByStair(int.Parse(GPakcet["Floor"].ToString()));
        TouchMng.GetInstance().NextStep();
        // GearHandle1 moves to 255 at position 0 and GearHandle2 takes the packet's Floor and
        // GEARPOS before any object changes.
        GearMng.GetInstance().UpdateGearPosition(int.Parse(GPakcet["GearHandle1"].ToString()), 255, 0);
        GearMng.GetInstance().UpdateGearPosition(int.Parse(GPakcet["GearHandle2"].ToString()), int.Parse(GPakcet["Floor"].ToString()), float.Parse(GPakcet["GEARPOS"].ToString()));


        // GearHandle1's object and power leave the target floor; GearHandle2 gets a new ObjectMng
        // object, is listed with its grade, placed at GEARPOS, starts building and adds power.
        floor.ForceDestroyGear(int.Parse(GPakcet["GearHandle1"].ToString()));
        PlayerData.CURRENTPLAYER.DeleteGearPower(int.Parse(GPakcet["GearHandle1"].ToString()));
        GearMng.GearData stGear = GearMng.GetInstance().GetGearInfoHandle(int.Parse(GPakcet["GearHandle2"].ToString()));
        GameObject go = ObjectMng.GetInstance().AddGear(floor, stGear.iHandle, stGear.iID, stGear.LvLogic, stGear.LimitLogic);
        floor.AddGearList(go, stGear.iHandle, float.Parse(GPakcet["GEARPOS"].ToString()), (int)stGear.m_GearXML.GearGrade);
        go.GetComponentInChildren<IGear>().SetPosition(float.Parse(GPakcet["GEARPOS"].ToString()));
        floor.GearMakeStart(int.Parse(GPakcet["GearHandle2"].ToString()));
        PlayerData.CURRENTPLAYER.AddGearPower(int.Parse(GPakcet["GearHandle2"].ToString()));
        global::Floor.CheckNameButtons();
    }
    #endregion
}
