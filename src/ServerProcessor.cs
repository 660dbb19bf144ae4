/*
 * Registers two server messages: each SC_HERATBEAT is answered by sending a CS_HERATBEAT through
 * ConnectMng, and SC_NOTICE copies its NOTICE text into both static NoticeUI fields.
 */
using System.Collections;


public class ServerProcessor : GeneralProcessor
{
    public ServerProcessor()
    {
    }

    protected override void InitEventMap()
    {
       
    }

    protected override void InitProtocolMap()
    {
        m_ProtocolMap["SC_HERATBEAT"] = ON_SC_HERATBEAT;
        m_ProtocolMap["SC_NOTICE"] = ON_SC_NOTICE;
    }

    private void ON_SC_HERATBEAT(Hashtable GPakcet)
    {
        CS_HERATBEAT hera = new CS_HERATBEAT();
        ConnectMng.GetInstance().SendData(hera, null);
    }

    private void ON_SC_NOTICE(Hashtable GPakcet)
    {
        string CONTENT = GPakcet["NOTICE"].ToString();

        NoticeUI.m_strNotice = CONTENT;
        NoticeUI.m_GameNotice = CONTENT;
    }


}
