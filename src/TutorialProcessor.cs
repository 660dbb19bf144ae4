/*
 * Connects the server tutorial packets to client state. SC_TUTORIAL_END copies FOOD, GOLD and BP
 * onto the current player. SC_TUTORIAL_LIST passes the packet's LIST to NewTutorialMng as the
 * finished steps.
 */
using System.Collections;

using DataTable;

public class TutorialProcessor : GeneralProcessor
{
    protected override void InitEventMap()
    {
        base.InitEventMap();
    }

    protected override void InitProtocolMap()
    {
        m_ProtocolMap["SC_TUTORIAL_END"] = ON_SC_TUTORIAL_END;
        m_ProtocolMap["SC_TUTORIAL_LIST"] = ON_SC_TUTORIAL_LIST;
    }

    void ON_SC_TUTORIAL_END(Hashtable GPakcet)
    {
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, "FOOD", "GOLD", "BP");
    }

    void ON_SC_TUTORIAL_LIST(Hashtable GPakcet)
    {
        NewTutorialMng.GetInstance().RefreshFinishSteps((ArrayList)GPakcet["LIST"]);
    }
}
