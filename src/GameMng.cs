using UnityEngine;

/// <summary>
/// Game-wide state (mode, connection and logout flags, venture progress) and the calls that end a
/// session. One instance sits in the game scene; GetInstance makes one if none does.
/// </summary>
public class GameMng : MonoBehaviour
{
	static GameMng instance = null;

	public static GAMETYPE.GameType GAME_TYPE = GAMETYPE.GameType.NORMAL;

	public static bool m_bInGame = false;			// logged in and past loading
	public static bool bPreLoad = true;				// still before the first load finished
	public static bool bLogOut = false;
	public static bool m_bConnectFail = false;		// the game socket closed or failed
	public static bool m_bForceDis = false;			// the server sent the player away
	public static bool bReconnect = false;
	public static bool bOnSendReconnect = false;	// lost battle results are resent after the relogin
	public static bool m_bAutoSkill = false;
	public static bool m_bCullMode = false;

	public static int m_curChapter = 0;
	public static long m_VentureKEY = 0;
	// Indexed by chapter number.
	public static bool[] m_venLoadflag = new bool[(int)VentureLoader.VentureType.MAX];

	// Set in the scene.
	public string m_TestUser = "";
	public string m_Ver = "";
	public bool m_enableUpdate = false;

	const string STORE_URL = "market://details?id=com.example.too";

	public static GameMng GetInstance()
	{
		if (instance == null)
		{
			instance = (GameMng)FindObjectOfType(typeof(GameMng));
			if (instance == null)
				instance = new GameObject("GameMng").AddComponent<GameMng>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	public static void SetGameType(GAMETYPE.GameType type)
	{
		GAME_TYPE = type;
	}

	// Editor runs are test runs: debug build, store sandbox, not the live server.
	public static bool IsDebug()
	{
		return Util.IsEditor();
	}

	public static bool IsSandbox()
	{
		return !IsLiveServer();
	}

	public static bool IsLiveServer()
	{
		return !Util.IsEditor();
	}

	public static string GetStoreURL()
	{
		return STORE_URL;
	}

	/// <summary>
	/// Clears what a battle leaves behind.
	/// </summary>
	public static void Reset()
	{
		m_bAutoSkill = false;
	}

	public void LoadingFinish()
	{
		bPreLoad = false;
		m_bInGame = true;
	}

	/// <summary>
	/// Shows the "new" mark on the construction button while a floor can be built.
	/// </summary>
	public void IsShowConstructionNew()
	{
		SceneMng scene = SceneMng.GetInstance();
		if (scene != null && scene.m_ConstructionNew != null)
			scene.m_ConstructionNew.SetActive(PlayerData.CURRENTPLAYER.IsNewFloorValid());
	}

	/// <summary>
	/// Closes the game connection and goes back to the title (or restarts the game scene).
	/// </summary>
	public static void LogOut(GAME_LOGOUT_REASON reason)
	{
		Util.CustomLog("LogOut : " + reason);
		bLogOut = true;
		m_bInGame = false;
		if (TOOSocket.IsVailed())
			TOOSocket.CloseClientSocket();
		UIMng.SELF.LogoutGameScene(reason);
	}

	/// <summary>
	/// Shows the message; its OK logs the player out. Until then no reconnect is tried.
	/// </summary>
	public void ShowForceLogoutDialog(string msg)
	{
		m_bForceDis = true;
		MsgBoxMng.GetInstance().ShowMessageBox(msg, gameObject, "OnForceLogout");
	}

	void OnForceLogout()
	{
		LogOut(GAME_LOGOUT_REASON.FORCE_LOGOUT);
	}

	// Message box callback ("ReConnect"): tries the game server again.
	void ReConnect()
	{
		bReconnect = true;
		ConnectMng.GetInstance().ReConnectGameServer();
	}

	public void Quit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Quits from the exit dialogs, closing both connections first.
	/// </summary>
	public static void CloseQuit()
	{
		if (TOOSocket.IsVailed())
		{
			TOOSocket socket = TOOSocket.GetInstance();
			if (socket.LogInSocket != null)
				socket.LogInSocket.Close();
			if (socket.Sock != null)
				socket.Sock.Close();
		}
		Application.Quit();
	}
}
