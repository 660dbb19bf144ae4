using System.Collections;
using UnityEngine;

/// <summary>
/// Replies of the login server and of the game-server login: they feed ServerMng, PlayerData and
/// LoginMng, which raises the login events.
/// </summary>
public class LoginProcessor : GeneralProcessor
{
	protected override void InitProtocolMap()
	{
		m_ProtocolMap["LC_CONNECT"] = ON_LC_CONNECT;
		m_ProtocolMap["LC_NOTICE"] = ON_LC_NOTICE;
		m_ProtocolMap["LC_VER_CH"] = ON_LC_VER_CH;
		m_ProtocolMap["LC_RESOURCE_VER"] = ON_LC_RESOURCE_VER;
		m_ProtocolMap["LC_SAUTH_LOGIN"] = ON_LC_SAUTH_LOGIN;
		m_ProtocolMap["SC_ACCOUNT_LOGIN"] = ON_SC_ACCOUNT_LOGIN;
		m_ProtocolMap["SC_CONNECT"] = ON_SC_CONNECT;
		m_ProtocolMap["SC_RANDOM_ID"] = ON_SC_RANDOM_ID;
		m_ProtocolMap["SC_MAKE_ID"] = ON_SC_MAKE_ID;
		m_ProtocolMap["SC_PLAYERINFO"] = ON_SC_PLAYERINFO;
		m_ProtocolMap["SC_CH_LOGIN_FAIL"] = ON_SC_CH_LOGIN_FAIL;
	}

	private void ON_LC_CONNECT(Hashtable GPakcet)
	{
		Util.CustomLog("LC_CONNECT: login server version " + GPakcet["VER"]);
	}

	private void ON_LC_NOTICE(Hashtable GPakcet)
	{
		EventDispatcher.SELF.Publish(EventDefine.LOGIN_NOTICE_BACK, GPakcet["NOTICE"].ToString());
	}

	/// <summary>
	/// SUCC is "True" when this client version may play; otherwise URL, when sent, is where the
	/// new version is.
	/// </summary>
	private void ON_LC_VER_CH(Hashtable GPakcet)
	{
		bool bSuccess = GPakcet["SUCC"].ToString().Contains("True");
		string url = GPakcet.ContainsKey("URL") ? GPakcet["URL"].ToString() : null;
		LoginMng.SELF.OnVersionChecked(bSuccess, url);
	}

	private void ON_LC_RESOURCE_VER(Hashtable GPakcet)
	{
		LoginMng.SELF.OnResourceVersion();
		UpdateProcess update = UIMng.SELF.ResUpdateUI;
		if (update != null)
		{
			update.OnResourceVersion(GPakcet["UPDATE"].ToString().Contains("True"), GPakcet["URL"].ToString(),
				GPakcet["FAILNAME"].ToString(), int.Parse(GPakcet["RVER"].ToString()));
		}
	}

	/// <summary>
	/// Answer to CL_SAUTH_LOGIN: SUCC, and on success UID, LOGIN_NAME, LOGIN_UID and USER_NAME.
	/// </summary>
	private void ON_LC_SAUTH_LOGIN(Hashtable GPakcet)
	{
		LoginMng.SELF.OnSauthLogin(GPakcet);
	}

	private void ON_SC_ACCOUNT_LOGIN(Hashtable GPakcet)
	{
		ServerMng.SELF.SetServerList((ArrayList)GPakcet["GINFO"]);
		LoginMng.SELF.OnAccountLogin();
	}

	private void ON_SC_CONNECT(Hashtable GPakcet)
	{
		ServerMng.SELF.OnGameServerConnected(GPakcet);
	}

	private void ON_SC_RANDOM_ID(Hashtable GPakcet)
	{
		if (UIMng.SELF.PanelTitleObject != null)
			UIMng.SELF.PanelTitleUI.SetNickName(GPakcet["ID"].ToString());
	}

	private void ON_SC_MAKE_ID(Hashtable GPakcet)
	{
		LoginMng.SELF.OnMakeId(GPakcet);
	}

	/// <summary>
	/// The player's own data; it also answers later CS_REQUESTPLAYERINFO requests. KEY makes the
	/// player count as being on the game server.
	/// </summary>
	private void ON_SC_PLAYERINFO(Hashtable GPakcet)
	{
		PlayerData.CURRENTPLAYER.SetProperties(GPakcet, "NICK", "KEY", "LV", "EXP", "CR", "Gold", "Food", "MAXGOLD", "MAXFOOD",
			"Stamina", "MaxStamina", "ActingPower", "MaxActingPower", "BP", "RP", "PEACE");
		NewTutorialMng.m_nTutorialStep = int.Parse(GPakcet["TUTORIAL"].ToString());
		PlayerPrefs.SetInt("PLAYER_KEY", PlayerData.CURRENTPLAYER.PlayerKey);
		PlayerPrefs.Save();
		EventDispatcher.SELF.Publish(EventDefine.GAME_SERVER_LOGIN_RESULT, true);
	}

	private void ON_SC_CH_LOGIN_FAIL(Hashtable GPakcet)
	{
		EventDispatcher.SELF.Publish(EventDefine.GAME_SERVER_LOGIN_RESULT, false, GPakcet["REASON"].ToString());
	}
}
