/*
 * Holds the game-server list as a lazily created singleton. SetServerList rebuilds two lists from
 * the same ServerData objects, one in received order and one ordered by logouttime, newest first,
 * then publishes GSERVER_LIST_UPDATE. GetLastLoginServer uses the sorted list but falls back to
 * the first received entry when the newest entry counts as a new account. The selected server is
 * kept separately and cleared only by Reset. OnGameServerConnected sends a connect result either
 * down the reconnect path or out as an event.
 */
using System;
using System.Collections;
using System.Collections.Generic;


public class ServerMng
{
    /// <summary>
    /// Both lists are public and hold the same object references, so a change to an entry shows in
    /// both.
    /// </summary>
    public List<ServerData> m_ServerList = new List<ServerData>();
    public List<ServerData> m_SortedLoginServer = new List<ServerData>();
    private ServerData m_selectedServer = null;

    private static ServerMng instance = null;
    private ServerMng()
    {
       
    }
    public static ServerMng SELF
    {
        get
        {
            if (instance == null)
            {
                instance = new ServerMng();
            }
            return instance;
        }
    }

    public void Reset()
    {
        m_selectedServer = null;
        m_ServerList.Clear();
        m_SortedLoginServer.Clear();
    }

    public ServerData SelectedServer
    {
        get { return m_selectedServer; }
        set { m_selectedServer = value; }
    }

    public int SelectedServerID
    {
        // -1 stands for no selection, letting callers test the id without a null check.
        get { return m_selectedServer == null ? -1 : m_selectedServer.groupId; }
    }

    public string ServerName
    {
        get { return m_selectedServer == null ? string.Empty : m_selectedServer.groupname; }
    }
    public List<ServerData> ServerList
    {
        get { return m_ServerList; }
    }

    public ServerData SortedServerAtIndex(int index)
    {
        // A negative or too-large index returns null instead of throwing, so index 0 on an empty
        // list is allowed.
        if (m_SortedLoginServer == null || index<0 || index >= m_SortedLoginServer.Count)
        {
            return null;
        }
        return m_SortedLoginServer[index];
    }

    public static bool IsNewAccount(ServerData server)
    {
        if (server == null)
        {
            return true;
        }
        // A null server or one whose keyid is the string "0" counts as new; any other keyid counts
        // as an existing account.
        if (server.keyid == "0")
        {
            return true;
        }
        return false;
    }

    public  void SetServerList(ArrayList infos)
    {
        m_ServerList.Clear();
        m_SortedLoginServer.Clear();
        if (infos != null)
        {
            for (int i = 0; i < infos.Count; i++)
            {
                ServerData data = new ServerData((Hashtable)infos[i]);
                m_ServerList.Add(data);
                m_SortedLoginServer.Add(data);
            }

            // The comparer puts n2 before n1 so the largest logouttime comes first; times 100,
            // 300, 200 sort to 300, 200, 100. List.Sort is unstable, so servers with equal times
            // may swap.
            m_SortedLoginServer.Sort(delegate(ServerData n1, ServerData n2)
            {
                return n2.logouttime.CompareTo(n1.logouttime);
            });
        }
        // Published even when infos is null, so listeners also hear about an emptied list.
        EventDispatcher.SELF.Publish("GSERVER_LIST_UPDATE");
    }

    public ServerData GetLastLoginServer()
    {
        // If the newest-logout server is null or new, the first server in received order is
        // returned; an empty list gives null on either branch.
        if (IsNewAccount(SortedServerAtIndex(0)))
        {
            return m_ServerList == null || m_ServerList.Count == 0 ? null : m_ServerList[0];
        }
        return m_SortedLoginServer == null || m_SortedLoginServer.Count == 0 ? null : m_SortedLoginServer[0];
    }

    public ServerData GetServerInfo(int groupId)
    {
        if (m_ServerList == null)
        {
            return null;
        }
        for (int i = 0; i < m_ServerList.Count; i++)
        {
            if (m_ServerList[i].groupId == groupId)
            {
                return m_ServerList[i];
            }
        }
        return null;
    }

    public void OnGameServerConnected(Hashtable packet)
    {
        // The packet must carry REASON on both paths, since it is read before the branch.
        string REASON = packet["REASON"].ToString();
        // While ConnectMng reports a game-server reconnect, this finishes the reconnect and sends
        // the relogin packets; otherwise the reason goes to GAME_SERVER_CONNECT_RESULT listeners.
        if (ConnectMng.GetInstance().IsInConnectGS())
        {
            ConnectMng.GetInstance().OnReConnectSuccess();
            PanelReConnect.OnSendReLogin();//发送断线重连所需要的包
            GameMng.bOnSendReconnect = true;
        }
        else
        {
            Util.CustomLog("=============2================SC:OnGameServerConnected");
            EventDispatcher.SELF.Publish("GAME_SERVER_CONNECT_RESULT", REASON);
        }
    }
}
