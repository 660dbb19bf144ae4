/*
 * Routes three calendar packets, each a Hashtable of named fields, into handlers that update
 * CalenderMng. The daily-gift reply either takes the item or shows a message. After either branch
 * it refreshes the event display and the menu's new marks, then hides the calendar.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Turns the server's calendar packets into CalenderMng state.
/// </summary>
public class CalenderProcessor : GeneralProcessor
{
    protected override void InitEventMap()
    {
        base.InitEventMap();
    }

    protected override void InitProtocolMap()
    {
        // Each packet name is bound to its handler here; any name not in this map is not handled
        // by this processor.
        m_ProtocolMap["SC_GETDAY"] = ON_SC_GETDAY;
        m_ProtocolMap["SC_DAILYEVENT_GIFTS"] = ON_SC_DAILYEVENT_GIFTS;
        m_ProtocolMap["SC_REQ_DAILYGIFT"] = ON_SC_REQ_DAILYGIFT;
    }

    private void ON_SC_DAILYEVENT_GIFTS(Hashtable GPakcet)
    {
        CalenderMng.GetInstance().SetGiftList((ArrayList)GPakcet["DAYGIFTS"]);
    }

    private void ON_SC_GETDAY(Hashtable GPakcet)
    {
        // Every field goes through ToString before parsing, so the packet may carry numbers or
        // booleans in any boxed form; all three keys must be present, or ToString throws.
        CalenderMng.GetInstance().SetDayList(int.Parse(GPakcet["GETDAYS"].ToString()), bool.Parse(GPakcet["ISGET"].ToString()), int.Parse(GPakcet["FIRSTWEEK"].ToString()));
    }

    private void ON_SC_REQ_DAILYGIFT(Hashtable GPakcet)
    {
        bool bGet = bool.Parse(GPakcet["GET"].ToString());
        if (bGet)
        {
            int itemID = -1;
            CalenderMng.GetInstance().GetItem(out itemID);
        }
        else
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1836));
        }

        // These three calls run whether or not the gift was granted.
        SceneMng.GetInstance().EventShow();
        NewMng.SELF.SetMenuNewImage();
        UIMng.SELF.HideCalender();
    }
}
