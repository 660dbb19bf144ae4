using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends requests on the game socket and, once a frame on the main thread, turns what arrived into
/// messages: decrypts, decodes and publishes each by NAME through ProtocolDispatcher. It also keeps
/// the wait overlay up until an awaited reply comes, and runs the reconnect to the game server.
/// </summary>
public class ConnectMng : MonoBehaviour
{
	static ConnectMng instance = null;

	// An awaited reply that takes longer than this counts as a lost connection.
	const float WAIT_TIMEOUT = 15.0f;
	// The only text the tables carry for being sent away by the server.
	const int FORCE_LOGOUT_STRING = 27151;
	// Text of the "connection lost, try again?" box.
	const int RECONNECT_STRING = 1172;

	readonly List<string> m_WaitNames = new List<string>();
	string m_WaitRequest = null;		// NAME of the request the replies answer
	float m_WaitStart = 0.0f;
	string m_LastRequest = "";			// JSON of the last awaited request, resent after a relogin
	bool m_bInConnectGS = false;		// a reconnect to the game server is under way
	bool m_bLost = false;				// the lost connection has been handled

	public string LastRequest { get { return m_LastRequest; } }

	public static ConnectMng GetInstance()
	{
		if (instance == null)
		{
			instance = (ConnectMng)FindObjectOfType(typeof(ConnectMng));
			if (instance == null)
			{
				GameObject go = new GameObject("ConnectMng");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<ConnectMng>();
			}
		}
		return instance;
	}

	/// <summary>
	/// Sends the request and shows the wait overlay until one of the named replies (or a
	/// SUCCPACKET/SC_FAILPACKET for the request) arrives.
	/// </summary>
	public void SendPacket(PacketWorker packet, params string[] waitNames)
	{
		m_WaitNames.Clear();
		if (waitNames != null)
			m_WaitNames.AddRange(waitNames);
		m_WaitRequest = packet._ht["NAME"] as string;
		m_WaitStart = Time.realtimeSinceStartup;
		m_LastRequest = MiniJSON.MiniJSON.JsonEncode(packet._ht);
		if (m_WaitNames.Count > 0)
			UIMng.SELF.ShowWaitingStatus(true);
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, packet._ht);
	}

	/// <summary>
	/// Sends without waiting for a reply.
	/// </summary>
	public void SendData(PacketWorker packet, params string[] unused)
	{
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, packet._ht);
	}

	void Update()
	{
		if (!TOOSocket.IsVailed())
			return;
		Queue queue = TOOSocket.GetInstance().QPacket;
		while (true)
		{
			byte[] data;
			lock (queue)
			{
				if (queue.Count == 0)
					break;
				data = (byte[])queue.Dequeue();
			}
			try
			{
				Receive(data);
			}
			catch (Exception e)
			{
				Util.CustomLogError("ConnectMng: " + e);
			}
		}

		if (m_WaitNames.Count > 0 && Time.realtimeSinceStartup - m_WaitStart > WAIT_TIMEOUT)
		{
			Util.CustomLogError("ConnectMng: no reply to " + m_WaitRequest);
			OnLostConnect();
		}
		else if (GameMng.m_bConnectFail && GameMng.m_bInGame && !m_bInConnectGS && !m_bLost)
		{
			OnLostConnect();
		}
	}

	void Receive(byte[] data)
	{
		string json = SendJSon.Instance.Cyper.DecryptString(Encoding.UTF8.GetString(data), SendJSon.uid);
		Hashtable packet = MiniJSON.MiniJSON.JsonDecode(json) as Hashtable;
		if (packet == null || packet["NAME"] == null)
		{
			Util.CustomLogError("ConnectMng: not a message: " + json);
			return;
		}
		string name = packet["NAME"].ToString();

		if (m_WaitNames.Contains(name)
			|| ((name == "SUCCPACKET" || name == "SC_FAILPACKET") && m_WaitRequest != null && m_WaitRequest.Equals(packet["pkName"])))
		{
			m_WaitNames.Clear();
			m_WaitRequest = null;
			UIMng.SELF.ShowWaitingStatus(false);
		}

		switch (name)
		{
		case "RESUCCPACKET":
			PanelReConnect.OnReSussPacket();
			break;
		case "SC_FORCEDIS":
		case "GC_DUPPLAYER":
			GameMng.GetInstance().ShowForceLogoutDialog(StringMng.GetInstance().Get(FORCE_LOGOUT_STRING));
			break;
		}

		if (!ProtocolDispatcher.SELF.Publish(name, packet))
			Util.CustomLog("ConnectMng: no handler for " + name);
	}

	/// <summary>
	/// The game socket is connected (called from TOOSocket.Update): greet the game server, which
	/// answers SC_CONNECT.
	/// </summary>
	public void ConnectGameServerSuccessed()
	{
		m_bLost = false;
		SendData(new CS_CONNECT());
	}

	/// <summary>
	/// A failed reconnect asks the player whether to try again; a connection lost in the game
	/// starts a reconnect; a failed first connect is published as GAME_SERVER_CONNECT_RESULT
	/// with the reason "FAIL".
	/// </summary>
	public void ConnectGameServerFailed()
	{
		if (m_bInConnectGS)
		{
			EventDispatcher.SELF.Publish(EventDefine.GAME_SERVER_RE_CONNECT_ERROR);
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(RECONNECT_STRING), GameMng.GetInstance().gameObject, "ReConnect");
		}
		else if (GameMng.m_bInGame)
		{
			OnLostConnect();
		}
		else
		{
			EventDispatcher.SELF.Publish(EventDefine.GAME_SERVER_CONNECT_RESULT, "FAIL");
		}
	}

	/// <summary>
	/// Shows the reconnect panel, which will resend the last awaited request, and connects again.
	/// </summary>
	void OnLostConnect()
	{
		m_bLost = true;
		m_WaitNames.Clear();
		m_WaitRequest = null;
		UIMng.SELF.ShowWaitingStatus(false);
		if (GameMng.bLogOut || GameMng.m_bForceDis)
			return;
		UIMng.SELF.ShowReConnect();
		UIMng.SELF.PanelReconnectObject.GetComponent<PanelReConnect>().Init(m_LastRequest);
		ReConnectGameServer();
	}

	/// <summary>
	/// Connects the game socket again to the last game server; on SC_CONNECT, ServerMng sees
	/// IsInConnectGS and logs in again.
	/// </summary>
	public void ReConnectGameServer()
	{
		m_bInConnectGS = true;
		TOOSocket socket = TOOSocket.GetInstance();
		socket.ConnectGameServer(socket.m_sGameIp, socket.m_nPort);
	}

	public bool IsInConnectGS()
	{
		return m_bInConnectGS;
	}

	public void OnReConnectSuccess()
	{
		m_bInConnectGS = false;
	}

	public void ResendLossPackets()
	{
		PacketLossMng lossMng = PacketLossMng.GetInstance();
		if (lossMng != null)
			lossMng.ReSendPacket();
	}
}
