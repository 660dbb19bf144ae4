/*
 * Runs the reconnect panel and the relogin handshake. Init stores a serialized packet and shows
 * m_Button. OnSendReLogin sends CS_RELOGIN over an open socket and starts a five-second wait.
 * OnReSussPacket ends that wait, resends the stored packet and any lost packets, and hides the
 * panel. Update gives up on a relogin after five seconds.
 */
using UnityEngine;
using System;


public class PanelReConnect : MonoBehaviour
{
    /// <summary>
    /// Stored by Init and resent after relogin succeeds. An empty string means there is nothing to
    /// resend.
    /// </summary>
    static public string ReSendPacket = "";
    
    public GameObject m_span;
    public GameObject m_Button;

    DateTime dStart;
    bool bTiming = false;

    public static bool m_bReAgainReConnect = false;
    public static DateTime dReLoginStart;

    // Use this for initialization
	void Start () {
        m_span.SetActive(false);
        m_bReAgainReConnect = false;
        transform.FindChild("Button").FindChild("Text").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1608);
        transform.FindChild("Button").FindChild("Notice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1609);
	}
	
	// Update is called once per frame
	void Update () {

        // A forced disconnect hides m_span and m_Button every frame and skips both timers.
        if (GameMng.m_bForceDis == true)
        {
            m_span.SetActive(false);
            m_Button.SetActive(false);
            return;
        }

        if (m_bReAgainReConnect == true)
        {
            // If no relogin reply arrives within five seconds, the panel is hidden and a message
            // box calls back to ReConnect on GameMng.
            if ((DateTime.Now - dReLoginStart).TotalSeconds > 5)
            {
                m_bReAgainReConnect = false;
                UIMng.SELF.HideReConnect();
                Util.CustomLog("ReConnect 5 second");
                MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1172), GameMng.GetInstance().gameObject, "ReConnect");
                return;
            }
        }

        if (GameMng.bReconnect == true)
        {
            // bTiming marks the start of the current bReconnect stretch and is reset whenever the
            // flag is cleared, so each stretch gets its own five seconds before m_Button shows.
            if (bTiming == false)
            {
                bTiming = true;
                dStart = DateTime.Now;
            }
            if ((DateTime.Now - dStart).TotalSeconds > 5)
            {
                m_span.SetActive(false);
                m_Button.SetActive(true);
                GameMng.bReconnect = false;
            }
        }
        else
        {
            bTiming = false;
        }
	}

    public void Init(string sp)
    {
        GameMng.bReconnect = false;
        bTiming = false;
        m_bReAgainReConnect = false;
        m_span.SetActive(false);
        m_Button.SetActive(true);
        ReSendPacket = sp;
        Util.CustomLog("Init : " + ReSendPacket);
    }

    public void OnReConnect()
    {
        GameMng.LogOut(GAME_LOGOUT_REASON.LOST_CONNECT);
    }

    public static void OnSendReLogin()
    {
        // Without a connected socket, no packet is sent and the message box is shown straight
        // away.
        if (TOOSocket.GetInstance().Sock == null
            || TOOSocket.GetInstance().Sock.ClientSocket == null
            || TOOSocket.GetInstance().Sock.IsConnected == false)
        {
            UIMng.SELF.HideReConnect();
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1172), GameMng.GetInstance().gameObject, "ReConnect");
            return;
        }
        Util.CustomLog("OnSendReLogin");
        int nKey = PlayerData.CURRENTPLAYER.PlayerKey;

        CS_RELOGIN pk = new CS_RELOGIN(nKey);
        ConnectMng.GetInstance().SendData(pk,null);
        m_bReAgainReConnect = true;
        dReLoginStart = DateTime.Now;
    }
    public static void OnReSussPacket()
    {
        m_bReAgainReConnect = false;
        Util.CustomLog(ReSendPacket);
        if (ReSendPacket.CompareTo(string.Empty) != 0)
        {
            SendJSon.Instance.ReSendData(TOOSocket.GetInstance().Sock, ReSendPacket);
        }
        UIMng.SELF.HideReConnect();

        // Lost packets are resent only when bOnSendReconnect was set, and the flag is cleared
        // first.
        if (GameMng.bOnSendReconnect)
        {
            GameMng.bOnSendReconnect = false;
            ConnectMng.GetInstance().ResendLossPackets();
        }
    }
}
