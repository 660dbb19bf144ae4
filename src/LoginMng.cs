using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The login flow. With the login server: greeting, version check, account verification and the
/// server list. With the chosen game server: connect, nickname for a new account, then XML and
/// model loading, CS_CH_LOGIN (called by XmlMng once loading is done), the floor data, and the
/// hand-over to SceneMng. The replies come in through LoginProcessor.
/// </summary>
public class LoginMng : MonoBehaviour
{
	/// <summary>
	/// Login server address; when unset, the GlobalConfig values "login_server_ip" and
	/// "login_server_port" are used.
	/// </summary>
	public static string LOGIN_SERVER_IP = null;
	public static int LOGIN_SERVER_PORT = 0;

	public const string REASON_SUCC = "SUCC";
	private const string INSTALL_KEY = "TOO_INSTALLED";
	private const string LAST_LOGIN_KEY = "__last_loginid";

	private enum STATE
	{
		NONE,
		CONNECTING,		// game socket connecting, waiting for GAME_SERVER_CONNECT_RESULT
		NICKNAME,		// new account: waiting for the player's nickname
		LOADING,		// XML and models loading, then CS_CH_LOGIN
		DATA,			// logged in, waiting for the floor data
		DONE,
	}

	private static LoginMng instance;
	public static LoginMng SELF
	{
		get
		{
			if (instance == null)
				instance = new GameObject("LoginMng").AddComponent<LoginMng>();
			return instance;
		}
	}

	private STATE m_State = STATE.NONE;
	private List<PacketWorker> m_LoginQueue = new List<PacketWorker>();
	private bool m_bLoginGreeted = false;
	private string m_FailEvent = null;		// published with false when the login server cannot be reached
	private LoginLoading m_Loading;
	private float m_LoadStartTime;

	void Awake()
	{
		instance = this;
		// Every reply handler, LoginProcessor's first, must be registered before a message arrives.
		ProcessorManager.SELF.LoadProcessores();
		EventDispatcher.SELF.RegistEventHandle(EventDefine.LOGIN_SERVER_CONNECT_ERROR, OnLoginServerError);
		EventDispatcher.SELF.RegistEventHandle(EventDefine.GAME_SERVER_CONNECT_RESULT, OnGameServerConnectResult);
		EventDispatcher.SELF.RegistEventHandle(EventDefine.GAME_SERVER_LOGIN_RESULT, OnGameLoginResult);
	}

	void OnDestroy()
	{
		EventDispatcher.SELF.RemoveEventHandle(EventDefine.LOGIN_SERVER_CONNECT_ERROR, OnLoginServerError);
		EventDispatcher.SELF.RemoveEventHandle(EventDefine.GAME_SERVER_CONNECT_RESULT, OnGameServerConnectResult);
		EventDispatcher.SELF.RemoveEventHandle(EventDefine.GAME_SERVER_LOGIN_RESULT, OnGameLoginResult);
	}

	#region login server

	/// <summary>
	/// Sends on the login socket, connecting first when needed. The connection is greeted with
	/// CL_CONNECT (and CL_INSTALL on a device's first run) before anything queued goes out.
	/// </summary>
	private void SendToLoginServer(PacketWorker packet, string failEvent)
	{
		if (failEvent != null)
		{
			m_FailEvent = failEvent;
			UIMng.SELF.ShowWaitingStatus(true);
		}
		m_LoginQueue.Add(packet);

		TOOSocket socket = TOOSocket.GetInstance();
		if (!socket.IsConnectedLoginServer() && !socket.IsConnectingLoginServer())
		{
			m_bLoginGreeted = false;
			string ip = LOGIN_SERVER_IP != null ? LOGIN_SERVER_IP : GlobalConfig.GetConfig("login_server_ip");
			int port = LOGIN_SERVER_PORT != 0 ? LOGIN_SERVER_PORT : GlobalConfig.getInt("login_server_port");
			socket.ConnectLoginServer(ip, port);
		}
		FlushLoginQueue();
	}

	private void FlushLoginQueue()
	{
		TOOSocket socket = TOOSocket.GetInstance();
		if (m_LoginQueue.Count == 0 || socket == null || !socket.IsConnectedLoginServer())
			return;

		if (!m_bLoginGreeted)
		{
			m_bLoginGreeted = true;
			EventDispatcher.SELF.Publish(EventDefine.LOGIN_SERVER_CONNECTED);
			m_LoginQueue.Insert(0, new CL_CONNECT());
			if (!PlayerPrefs.HasKey(INSTALL_KEY))
			{
				m_LoginQueue.Insert(1, new CL_INSTALL());
				PlayerPrefs.SetInt(INSTALL_KEY, 1);
				PlayerPrefs.Save();
			}
		}
		foreach (PacketWorker packet in m_LoginQueue)
			SendJSon.Instance.SendData(socket.LogInSocket, packet._ht);
		m_LoginQueue.Clear();
	}

	private void OnLoginServerError(EventData data)
	{
		m_LoginQueue.Clear();
		EndLoginWait(false);
	}

	/// <summary>
	/// A login-server request got its answer (or failed): the wait ends, and a failure is
	/// published to whoever waits for it.
	/// </summary>
	private void EndLoginWait(bool bSuccess)
	{
		if (m_FailEvent == null)
			return;
		string failEvent = m_FailEvent;
		m_FailEvent = null;
		UIMng.SELF.ShowWaitingStatus(false);
		if (!bSuccess)
			EventDispatcher.SELF.Publish(failEvent, false);
	}

	/// <summary>
	/// Asks the login server whether this client version may play; GAME_VERSION_CHECKED answers.
	/// </summary>
	public void CheckVersion()
	{
		m_State = STATE.NONE;
		SendToLoginServer(new CL_VER_CH(), EventDefine.GAME_VERSION_CHECKED);
	}

	/// <summary>
	/// LC_VER_CH. An outdated client is sent to the store.
	/// </summary>
	public void OnVersionChecked(bool bSuccess, string updateUrl)
	{
		EndLoginWait(true);
		if (!bSuccess)
			UIMng.SELF.ShowAppUpdateTips(updateUrl);
		EventDispatcher.SELF.Publish(EventDefine.GAME_VERSION_CHECKED, bSuccess);
	}

	/// <summary>
	/// Asks which resource pack is current; LC_RESOURCE_VER answers to the title's UpdateProcess.
	/// </summary>
	public void RequestResourceVersion()
	{
		SendToLoginServer(new CL_RESOURCE_VER(BundleManager.GetInstance().GetResourceVersion()), EventDefine.GAME_VERSION_CHECKED);
	}

	public void OnResourceVersion()
	{
		EndLoginWait(true);
	}

	/// <summary>
	/// Has the login server verify the platform account; on success the server list follows.
	/// </summary>
	public void VerifySDKAccount()
	{
		string session = PlayerData.CURRENTPLAYER.SdkSession == null ? string.Empty : PlayerData.CURRENTPLAYER.SdkSession;
		SendToLoginServer(new CL_SAUTH_LOGIN(PlayerData.CURRENTPLAYER.SdkUid, session, DeviceInfo.GetUDID()), EventDefine.LOGIN_SERVER_ACCOUNT_BACK);
	}

	/// <summary>
	/// LC_SAUTH_LOGIN: the verified account identity.
	/// </summary>
	public void OnSauthLogin(Hashtable packet)
	{
		if (!packet["SUCC"].ToString().Contains("True"))
		{
			Util.CustomLogError("LoginMng: account not verified " + (packet.ContainsKey("REASON") ? packet["REASON"] : string.Empty));
			EndLoginWait(false);
			return;
		}
		PlayerData player = PlayerData.CURRENTPLAYER;
		player.SauthUser.uid = packet["UID"].ToString();
		player.SauthUser.loginName = packet["LOGIN_NAME"].ToString();
		player.SauthUser.loginUid = packet["LOGIN_UID"].ToString();
		player.SauthUser.userName = packet["USER_NAME"].ToString();
		player.ASLogined = true;
		PlayerPrefs.SetString(LAST_LOGIN_KEY, player.SauthUser.loginUid);
		PlayerPrefs.Save();
		RequestServerInfo();
	}

	/// <summary>
	/// Asks for the game server list of the verified account.
	/// </summary>
	public void RequestServerInfo()
	{
		SendToLoginServer(new CS_ACCOUNT_LOGIN(PlayerData.CURRENTPLAYER.SauthUser.uid, GameMng.GetInstance().m_Ver), EventDefine.LOGIN_SERVER_ACCOUNT_BACK);
	}

	/// <summary>
	/// SC_ACCOUNT_LOGIN, after ServerMng took the list.
	/// </summary>
	public void OnAccountLogin()
	{
		EndLoginWait(true);
		EventDispatcher.SELF.Publish(EventDefine.LOGIN_SERVER_ACCOUNT_BACK, true);
	}

	/// <summary>
	/// Statistics: seconds from start-up until the login screen could be used.
	/// </summary>
	public void SendLoginUIReached()
	{
		SendToLoginServer(new CL_LOGIN_UI(Time.realtimeSinceStartup), null);
	}

	#endregion

	#region game server

	public void ConnectGameServer(ServerData server)
	{
		ServerMng.SELF.SelectedServer = server;
		m_State = STATE.CONNECTING;
		UIMng.SELF.ShowWaitingStatus(true);
		TOOSocket.GetInstance().ConnectGameServer(server.ip, int.Parse(server.port));
	}

	private void OnGameServerConnectResult(EventData data)
	{
		if (m_State != STATE.CONNECTING)
			return;
		UIMng.SELF.ShowWaitingStatus(false);
		string reason = data.args.Length > 0 ? data.args[0] as string : null;
		if (reason != REASON_SUCC)
		{
			Util.CustomLogError("LoginMng: game server refused: " + reason);
			m_State = STATE.NONE;
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(StringID.SELECTED_SERVER_NOT_AVAILABLE));
			return;
		}

		if (ServerMng.IsNewAccount(ServerMng.SELF.SelectedServer))
		{
			m_State = STATE.NICKNAME;
			UIMng.SELF.PanelTitleUI.ShowMakeNickName();
			RequestRandomNickName();
		}
		else
			StartGameLoading();
	}

	/// <summary>
	/// The server proposes a nickname (SC_RANDOM_ID).
	/// </summary>
	public void RequestRandomNickName()
	{
		ConnectMng.GetInstance().SendPacket(new CS_RANDOM_ID(), "SC_RANDOM_ID");
	}

	public void MakeNickName(string nick)
	{
		if (m_State != STATE.NICKNAME)
			return;
		CS_MAKE_ID packet = new CS_MAKE_ID(nick, DeviceInfo.GetPhoneNumber(), (int)Purchase.PS_TYPE, Purchase.PS_TYPE.ToString(), DeviceInfo.GetOSName(), DeviceInfo.GetUDID());
		ConnectMng.GetInstance().SendPacket(packet, "SC_MAKE_ID");
	}

	/// <summary>
	/// SC_MAKE_ID: the new character's key becomes the selected server's account. Key 0 means the
	/// name was refused; another name is proposed.
	/// </summary>
	public void OnMakeId(Hashtable packet)
	{
		if (m_State != STATE.NICKNAME)
			return;
		if (packet["KEY"].ToString() == "0")
		{
			EventDispatcher.SELF.Publish(EventDefine.CREATE_NICKNAME_BACK, false);
			RequestRandomNickName();
			return;
		}
		ServerData server = ServerMng.SELF.SelectedServer;
		server.keyid = packet["KEY"].ToString();
		server.nick = packet["NICK"].ToString();
		EventDispatcher.SELF.Publish(EventDefine.CREATE_NICKNAME_BACK, true);
		StartGameLoading();
	}

	/// <summary>
	/// Shows the loading bar, lets the floor grid build its base floors, and loads the XML and the
	/// models; XmlMng calls LoginGameServer when they are in.
	/// </summary>
	private void StartGameLoading()
	{
		m_State = STATE.LOADING;
		m_LoadStartTime = Time.realtimeSinceStartup;
		UIMng.SELF.PanelTitleUI.HideSelectServer();
		m_Loading = UIMng.SELF.AddLoadingPanel<LoginLoading>();
		m_Loading.Init(null);
		SceneMng.GetInstance().ShowFloorGrid();

		if (XmlMng.XML_LOADING_STATE == XmlMng.XML_LOADING_STATE_TYPE.DONE)
			LoginGameServer();
		else
			XmlMng.GetInstance().LoadXmlByThreadStart();
	}

	/// <summary>
	/// Logs the selected account in on the game server: SC_PLAYERINFO or SC_CH_LOGIN_FAIL answers.
	/// </summary>
	public void LoginGameServer()
	{
		ServerData server = ServerMng.SELF.SelectedServer;
		CS_CH_LOGIN packet = new CS_CH_LOGIN(int.Parse(server.keyid), DeviceInfo.GetPhoneNumber(), DeviceInfo.GetDeviceModel(),
			(int)Purchase.PS_TYPE, Purchase.PS_TYPE.ToString(), GameMng.GetInstance().m_Ver, PlatformMng.GetPlatformName(),
			DeviceInfo.GetOSName(), DeviceInfo.GetUDID());
		ConnectMng.GetInstance().SendPacket(packet, "SC_PLAYERINFO", "SC_CH_LOGIN_FAIL");
	}

	private void OnGameLoginResult(EventData data)
	{
		if (m_State != STATE.LOADING)
			return;
		bool bSuccess = data.args.Length > 0 && data.args[0] is bool && (bool)data.args[0];
		if (!bSuccess)
		{
			Util.CustomLogError("LoginMng: game login failed " + (data.args.Length > 1 ? data.args[1] : string.Empty));
			m_State = STATE.NONE;
			DestroyLoading();
			TOOSocket.CloseClientSocket();
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(StringID.NET_ERROR_NOTICE));
			UIMng.SELF.PanelTitleUI.ShowSelectServer(ServerMng.SELF.SelectedServer, false);
			return;
		}
		m_State = STATE.DATA;
		FloorMng.SELF.Reset();
		GearMng.GetInstance().Reset();
		HeroMng.GetInstance().Reset();
		FloorMng.SELF.RequestMyFloorInfo();
		FloorMng.SELF.RequestMyFloorHeros();
	}

	void Update()
	{
		FlushLoginQueue();

		if (m_State != STATE.LOADING && m_State != STATE.DATA)
			return;
		if (m_Loading != null)
			m_Loading.SetProgress(SceneMng.m_nCurrentLoading, 1 + ModelMng.GetInstance().GetInitLoadCount());

		// The base floors are built one a frame once the grid starts; the data may come in sooner.
		if (m_State == STATE.DATA && FloorMng.SELF.GetFloorTableData().DataLoadFinished() && Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT) != null)
			FinishGameLoading();
	}

	/// <summary>
	/// All data is in: the login server is let go, the loading bar ends, and SceneMng enters the
	/// main scene; the title closes once the player is on the game server.
	/// </summary>
	private void FinishGameLoading()
	{
		m_State = STATE.DONE;
		ConnectMng.GetInstance().SendData(new CS_LOADINGDONE());
		ConnectMng.GetInstance().SendData(new CS_LOAD_OVER(Time.realtimeSinceStartup - m_LoadStartTime));

		TOOSocket socket = TOOSocket.GetInstance();
		if (socket.IsConnectedLoginServer())
			SendJSon.Instance.SendData(socket.LogInSocket, new CL_CLOSE()._ht);
		socket.bRequestDisconnectLoginServer = true;

		if (m_Loading != null)
			m_Loading.SetProgressEnd();
		DestroyLoading();

		SceneMng scene = SceneMng.GetInstance();
		scene.StartCoroutine(scene.OnLoginSuccess(null));
		scene.OnTitleLoadingDone();
	}

	private void DestroyLoading()
	{
		if (m_Loading != null)
			Destroy(m_Loading.gameObject);
		m_Loading = null;
	}

	#endregion
}
