using UnityEngine;

/// <summary>
/// The title screen (root of @AssetUI/PanelTitle). On start it runs the launch steps of its
/// LaunchProcessor; then it shows the last used server with the start button. Start connects to
/// that server through LoginMng; a new account first gets the nickname box. The title closes when
/// SceneMng has entered the game.
/// </summary>
public class Title : MonoBehaviour
{
	/// <summary>
	/// Set by SceneMng.OnTitleLoadingDone when the login loading is over.
	/// </summary>
	public static bool bTitleLoadingDone = false;
	/// <summary>
	/// The player accepted the terms; start works only then.
	/// </summary>
	public static bool m_AgreeSelected = true;

	public GameObject Loading;

	private BaseProcess m_Process;
	private ServerData m_Server;
	private bool m_bLoginUIReached = false;
	private bool m_bDoneCalled = false;

	void Awake()
	{
		bTitleLoadingDone = false;
		SetButton("PanelServer/Button_Start", "OnStart");
		SetButton("PanelServer/Button_Change", "OnChangeServer");
		SetButton("PanelServer/Button_Agree", "OnAgree");
		SetButton("PanelNick/Button_Random", "OnRandomNick");
		SetButton("PanelNick/Button_OK", "OnMakeNick");
		transform.FindChild("PanelServer").gameObject.SetActive(false);
		transform.FindChild("PanelNick").gameObject.SetActive(false);
		Loading.SetActive(true);
		EventDispatcher.SELF.RegistEventHandle(EventDefine.LOGIN_NOTICE_BACK, OnLoginNotice);
	}

	void Start()
	{
		m_Process = GetComponent<BaseProcess>();
		m_Process.StartProcess(OnLaunchFinished, OnLaunchBroken);
	}

	void OnDestroy()
	{
		EventDispatcher.SELF.RemoveEventHandle(EventDefine.LOGIN_NOTICE_BACK, OnLoginNotice);
	}

	void Update()
	{
		if (bTitleLoadingDone && !m_bDoneCalled)
		{
			m_bDoneCalled = true;
			SceneMng.GetInstance().DoTitleLoadingDone();
		}
	}

	private void SetButton(string path, string functionName)
	{
		UIButtonMessage button = transform.FindChild(path).GetComponent<UIButtonMessage>();
		button.target = gameObject;
		button.functionName = functionName;
	}

	private void OnLoginNotice(EventData data)
	{
		transform.FindChild("Label_Notice").GetComponent<UILabel>().text = data.args[0] as string;
	}

	private void OnLaunchFinished()
	{
		Loading.SetActive(false);
		ShowSelectServer(ServerMng.SELF.GetLastLoginServer(), true);
	}

	/// <summary>
	/// A failed step offers a retry, unless the client must be updated from the store first.
	/// </summary>
	private void OnLaunchBroken(LaunchStep step)
	{
		if (UIMng.SELF.IsNeedUpdateApp())
			return;
		MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(StringID.NET_ERROR_NOTICE), gameObject, "OnRetry");
	}

	private void OnRetry()
	{
		m_Process.Resume();
	}

	/// <summary>
	/// Shows the server panel for this server; the first time, the login server is told that the
	/// login screen was reached.
	/// </summary>
	public void ShowSelectServer(ServerData selectedServer, bool bFirst)
	{
		m_Server = selectedServer;
		ServerMng.SELF.SelectedServer = selectedServer;
		Loading.SetActive(false);
		transform.FindChild("PanelNick").gameObject.SetActive(false);
		Transform panel = transform.FindChild("PanelServer");
		panel.gameObject.SetActive(true);

		if (m_Server == null)
		{
			panel.FindChild("Label_Server").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.NO_AVAILABLE_SERVER);
			panel.FindChild("Sprite_Status").gameObject.SetActive(false);
		}
		else
		{
			panel.FindChild("Label_Server").GetComponent<UILabel>().text = m_Server.groupname;
			panel.FindChild("Sprite_Status").gameObject.SetActive(true);
			panel.FindChild("Sprite_Status").GetComponent<UISprite>().spriteName = m_Server.GetStatusImage();
		}
		panel.FindChild("Button_Agree/Check").gameObject.SetActive(m_AgreeSelected);

		if (bFirst && !m_bLoginUIReached)
		{
			m_bLoginUIReached = true;
			LoginMng.SELF.SendLoginUIReached();
		}
	}

	public void HideSelectServer()
	{
		transform.FindChild("PanelServer").gameObject.SetActive(false);
		transform.FindChild("PanelNick").gameObject.SetActive(false);
	}

	private void OnStart()
	{
		if (!m_AgreeSelected)
			return;
		if (m_Server == null)
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(StringID.SELECT_SERVER_NOTICE));
			return;
		}
		if (m_Server.state.Equals("REPAIR"))
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(StringID.SELECTED_SERVER_NOT_AVAILABLE));
			return;
		}
		LoginMng.SELF.ConnectGameServer(m_Server);
	}

	/// <summary>
	/// Moves to the next server of the list, in the order the login server sent it.
	/// </summary>
	private void OnChangeServer()
	{
		if (ServerMng.SELF.ServerList.Count == 0)
			return;
		int index = ServerMng.SELF.ServerList.IndexOf(m_Server) + 1;
		ShowSelectServer(ServerMng.SELF.ServerList[index % ServerMng.SELF.ServerList.Count], false);
	}

	private void OnAgree()
	{
		m_AgreeSelected = !m_AgreeSelected;
		transform.FindChild("PanelServer/Button_Agree/Check").gameObject.SetActive(m_AgreeSelected);
	}

	public void ShowMakeNickName()
	{
		transform.FindChild("PanelServer").gameObject.SetActive(false);
		transform.FindChild("PanelNick").gameObject.SetActive(true);
		SetNickName(string.Empty);
	}

	public void SetNickName(string nick)
	{
		transform.FindChild("PanelNick/Label_Nick").GetComponent<UILabel>().text = nick;
	}

	private void OnRandomNick()
	{
		LoginMng.SELF.RequestRandomNickName();
	}

	private void OnMakeNick()
	{
		string nick = transform.FindChild("PanelNick/Label_Nick").GetComponent<UILabel>().text;
		if (!Util.CheckPlayerNameLength(nick))
			return;
		LoginMng.SELF.MakeNickName(nick.Trim());
	}

	/// <summary>
	/// Called just before the title panel is destroyed.
	/// </summary>
	public void OnClose()
	{
		Loading.SetActive(false);
		HideSelectServer();
	}
}
