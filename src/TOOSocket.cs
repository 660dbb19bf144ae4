/*
 * Owns two client connections, one to a login server and one to a game server. Each is an
 * AdvancedAsyncSocketClient whose connect, close and error callbacks only record a
 * SocketConnectStatus. Update later turns a recorded login error, or a game success or error, into
 * a published event or a ConnectMng call, and resets the status to None so each outcome is
 * reported once. Bytes received on either socket go into the shared QPacket queue, which Awake
 * creates. GetInstance falls back to FindObjectOfType when Awake has not yet set the instance.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Text;
using TServer;
using UnityEngine;

using TooEncryption;

public  class TOOSocket : MonoBehaviour
{
	/// <summary>
	/// Update acts only on a login Error and on a game Success or Error; any other value stays
	/// until it is overwritten.
	/// </summary>
	public enum SocketConnectStatus
	{
		None = 0,
		Connecting = 1,
		Success = 2,
		Close = 3,
		Error = 4,
	}

	static TOOSocket instance = null;

    /// <summary>
    /// Holds each received ReceiveByte from both sockets in arrival order. It is null until Awake
    /// or ResetQPacket runs, and locking a null queue in OnReceive would throw.
    /// </summary>
    public Queue QPacket;
	
	SocketConnectStatus LoginSocketStatus=SocketConnectStatus.None;
	SocketConnectStatus GameSocketStatus=SocketConnectStatus.None;

	TServer.IAsyncSocketClient LongInSock;
	TServer.IAsyncSocketClient Gamesock;

	bool bReConnect = false;
	int recon = 2;
	bool bGoodNet = true;

	public TOOSocket()
	{
    }

	public static TOOSocket GetInstance()
    {
        // Caches the first result, so the scene is searched only until a TOOSocket is found; if
        // none is active, the method logs an error and returns null.
        if (instance == null)
        {
			instance = (TOOSocket) FindObjectOfType(typeof(TOOSocket));
            if (instance == null)
            {
				Debug.LogError( "TOOSocket:There needs to be one active TOOSocket script on a GameObject in your scene." );				
                return null;
            }
        }

        return instance;
    }
	
	public TServer.IAsyncSocketClient LogInSocket
	{
		get{return LongInSock;}
	}

    /// <summary>
    /// True once Awake or GetInstance has set the static instance; this method does not search the
    /// scene.
    /// </summary>
    public static bool IsVailed()
    {
        return instance == null ? false : true;
    }

    public string GetLoginId()
    {
        // Reads the id from the login socket, so ConnectLoginServer must have run first; before
        // that LongInSock is null and this throws.
        return LogInSocket.ClientId;
    }

    public bool bRequestDisconnectLoginServer = false;
    bool bTryConnectLoginServer = false;
    bool bTryConnect = false;
    public bool BTryConnect { get { return bTryConnect; } set { bTryConnect = value; } }
    /// <summary>
    /// Counts successful login connects but stops at 2. After one connect it is 1 and IsFirstLogin
    /// is true; a second connect makes it 2, later connects leave it at 2, and IsFirstLogin stays
    /// false.
    /// </summary>
    int m_LoginTimes = 0;
    public bool IsFirstLogin()
	{
		return m_LoginTimes == 1;
	}
	
	string m_LoginIp = null;
	int m_LoginPort = -1;
	bool m_isConnectingLoginServer = false;
	public bool IsConnectingLoginServer()
	{
		return m_isConnectingLoginServer;
	}
	
	public bool IsConnectedLoginServer()
    {
        if (LogInSocket == null || LogInSocket.ClientSocket == null)
        {
            return false;
        }
        return LogInSocket.ClientSocket.Connected;
    }

	public int m_nPort = 0;
	
    public void ConnectLoginServer(string _IP, int _Port)
    {
        // Any earlier login socket is disconnected and closed before a new one replaces
        // LongInSock.
        CloseLoginSocket();

        Util.CustomLog("Login_Connect:" + _IP + ":" + _Port);

        m_LoginIp = _IP;
        m_LoginPort = _Port;

        // Both sockets are built with the UTF-8 bytes of "\r\n" and share the OnSend and OnReceive
        // handlers, so data from either socket lands in the one QPacket.
        LongInSock = new AdvancedAsyncSocketClient(Encoding.UTF8.GetBytes("\r\n"));
        LongInSock.OnConnect += OnConnectLoginServer;
        LongInSock.OnSend += OnSend;
        LongInSock.OnClose += OnCloseLoginServer;
        LongInSock.OnError += OnErrorLoginServer;
        LongInSock.OnReceive += OnReceive;

        // The status and connecting flag are set before Connect, so a callback that fires quickly
        // overwrites them instead of being overwritten by them.
        LoginSocketStatus = SocketConnectStatus.Connecting;
	
		m_isConnectingLoginServer = true;
        LongInSock.Connect(_IP, _Port);
    }

    void CloseLoginSocket()
    {
        if (LogInSocket != null)
        {                        
            if (LogInSocket.ClientSocket != null)
            {
                // Any exception from Disconnect is logged so that Close below still runs.
                try
                {
                    LogInSocket.ClientSocket.Disconnect(true);
                }
                catch (System.Exception e)
                {
                    Util.CustomLog(e.ToString());
                }
            }
            LogInSocket.Close();
        }
    }
		
    public void OnConnectLoginServer(object sender, AsyncSocketConnectionEventArgs e)
    {
		m_isConnectingLoginServer = false;
        Util.CustomLog("OnConnectLoginServer");
        bTryConnectLoginServer = true;
        if (m_LoginTimes < 2)
            ++m_LoginTimes;
        LoginSocketStatus = SocketConnectStatus.Success;
    }

    public void OnCloseLoginServer(object sender, AsyncSocketConnectionEventArgs e)
    {
		m_isConnectingLoginServer = false;
        Util.CustomLogError("OnCloseLoginServer");
        bTryConnectLoginServer = false;
        LoginSocketStatus = SocketConnectStatus.Close;
    } 

    public void OnErrorLoginServer(object sender, AsyncSocketErrorEventArgs e)
    {
		m_isConnectingLoginServer = false;
        // Disconnects only while still connected, but always closes. The Error status is later
        // turned by Update into LOGIN_SERVER_CONNECT_ERROR.
        if (LogInSocket.ClientSocket != null && LogInSocket.IsConnected)
        {
            LogInSocket.ClientSocket.Disconnect(true);            
        }
        
        LogInSocket.Close();

        LoginSocketStatus = SocketConnectStatus.Error;
        Util.CustomLog("OnErrorLoginServer");
    }

    //----------------------------------------------------

	public TServer.IAsyncSocketClient Sock
	{
		get{return Gamesock;}
	}

	public string m_sGameIp = string.Empty;
	
	public void DisconnectGameSock()
	{
		CloseClientSocket();
	}
	
	bool m_isConnectingGameServer = false;
	public bool IsConnectingGameServer()
	{
		return m_isConnectingGameServer;
	}

	
    public void ConnectGameServer(string _IP, int _Port)
    {
        // Shuts down the current game socket if it is connected. The old socket's handlers are
        // then removed before Close, so later events from that socket no longer reach this object.
        CloseClientSocket();

        if (Gamesock != null)
        {
            Gamesock.OnConnect -= OnConnectGame;
            Gamesock.OnSend -= OnSend;
            Gamesock.OnClose -= OnCloseGame;
            Gamesock.OnError -= OnErrorGame;
            Gamesock.OnReceive -= OnReceive;
            Gamesock.Close();
        }

		Gamesock = new AdvancedAsyncSocketClient(Encoding.UTF8.GetBytes("\r\n"));
        Gamesock.OnConnect += OnConnectGame;
        Gamesock.OnSend += OnSend;
        Gamesock.OnClose += OnCloseGame;
        Gamesock.OnError += OnErrorGame;
        Gamesock.OnReceive += OnReceive;

        m_sGameIp = _IP;
        m_nPort = _Port;

		// As with the login socket, the flags are set before Connect so that the callbacks have
		// the last word.
		m_isConnectingGameServer = true;
        GameSocketStatus = SocketConnectStatus.Connecting;

		Gamesock.Connect(_IP, _Port);

        string StrLog = StringMng.GetInstance().SumString("ConnectGameServer = IP ", _IP, ", PORT = ", _Port);
        Util.CustomLog(StrLog);
	}

    public void DoCloseClientSocket()
    {
		// Shuts down both directions and then closes, but only for a connected socket;
		// GameSocketStatus is left unchanged here.
		if (Sock != null && Sock.ClientSocket != null && Sock.IsConnected)
        {
            Sock.ClientSocket.Shutdown(SocketShutdown.Both);
			Sock.ClientSocket.Close();
        }
    }

	static public void CloseClientSocket()
    {
        Util.CustomLog("close client, start game false");
        GetInstance().DoCloseClientSocket();
    }
	
	public bool IsConnected()
    {
		if (Sock == null || Sock.ClientSocket == null)
        {
            return false;
        }
		return Sock.ClientSocket.Connected;
    }
		
	public void OnConnectGame(object sender, AsyncSocketConnectionEventArgs e)
    {
        m_isConnectingGameServer = false;
        Util.CustomLog("OnConnectGame");
        // Sets bTryConnect and clears GameMng.m_bConnectFail; a later Update then calls
        // ConnectGameServerSuccessed.
        bTryConnect = true;
        GameMng.m_bConnectFail = false;

		GameSocketStatus = SocketConnectStatus.Success;
    }

    public void OnCloseGame(object sender, AsyncSocketConnectionEventArgs e)
    {
        m_isConnectingGameServer = false;
        Util.CustomLog("OnCloseGame");
        // Marks the connection as failed, but the status becomes Close, which Update ignores, so
        // no ConnectMng call follows a close.
        GameMng.m_bConnectFail = true;
		GameSocketStatus = SocketConnectStatus.Close;
    }

    public void OnErrorGame(object sender, AsyncSocketErrorEventArgs e)
    {
        m_isConnectingGameServer = false;
        Util.CustomLog("------------------OnErrorGame");
        GameMng.m_bConnectFail = true;

        // A game socket error also tears down the login socket and then the game socket before
        // recording Error, which Update reports through ConnectGameServerFailed.
        if (LogInSocket != null)
        {
            if (LogInSocket.ClientSocket != null && LongInSock.IsConnected)
            {
                LogInSocket.ClientSocket.Disconnect(true);
            }
            LogInSocket.Close();
        }
		if( Sock != null )
		{
        	if( Sock.ClientSocket != null && Sock.IsConnected )
			{
				Sock.ClientSocket.Disconnect(true);
			}
        	Sock.Close();
		}
		GameSocketStatus = SocketConnectStatus.Error;
    }

    public void OnSend(object sender, AsyncSocketSendEventArgs e)
    {        
    }

    public void OnReceive(object sender, AsyncSocketReceiveEventArgs e)
    {
        // Locks the queue object itself, so enqueues from both sockets' callbacks do not
        // interleave with any other code that locks QPacket.
        lock( QPacket )
        {
            QPacket.Enqueue(e.ReceiveByte);
        }
    }

    void Awake()
    {
        // Registers this component as the singleton, replacing any earlier one, and makes sure the
        // queue exists before any receive.
        instance = this;
        ResetQPacket();
    }

    public void ResetQPacket()
    {
        // Creates the queue only when it is missing; an existing queue keeps its pending packets.
        if( QPacket == null )
        {
            QPacket = new Queue();
        }
    }
    	
    void Update()
    {
    	// Skips all work while neither socket has anything to report.
    	if (LoginSocketStatus == SocketConnectStatus.None&& GameSocketStatus == SocketConnectStatus.None)
            return;

		// The login check runs before the game switch, so one Update can report both a login error
		// and a game result.
		if( LoginSocketStatus == SocketConnectStatus.Error )
        {
			LoginSocketStatus = SocketConnectStatus.None;
            EventDispatcher.SELF.Publish("LOGIN_SERVER_CONNECT_ERROR");
        }
		switch(GameSocketStatus)
    	{
    	case SocketConnectStatus.Success:
    		// The status is reset before ConnectMng is called, so later Updates do not report the
    		// same success again.
    		GameSocketStatus = SocketConnectStatus.None;
    		ConnectMng.GetInstance().ConnectGameServerSuccessed();
    		break;
            
		case SocketConnectStatus.Error:
			GameSocketStatus = SocketConnectStatus.None;
			ConnectMng.GetInstance().ConnectGameServerFailed();
			break;
		}
	}
}
