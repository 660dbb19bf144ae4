// Stand-in for the game's login server: version check, notice, SDK account check and the game-server list.
using System;
using System.Collections;

namespace GameServer
{
	public partial class StandInServer
	{
		void CL_CONNECT(Session s, Hashtable req)
		{
			s.Send(Msg("LC_CONNECT", "VER", Settings.Version));
			if (Flag(req, "NOTICE")) s.Send(Msg("LC_NOTICE", "NOTICE", Settings.LoginNotice));
		}

		void CL_CONNECT2(Session s, Hashtable req)
		{
			s.Send(Msg("LC_CONNECT", "VER", Settings.Version));
		}

		/// <summary>The client passes when its version is not older than the server's.</summary>
		void CL_VER_CH(Session s, Hashtable req)
		{
			string ver = Text(req, "VER");
			Version client, server;
			bool ok = Version.TryParse(ver, out client) && Version.TryParse(Settings.Version, out server)
				? client >= server : ver == Settings.Version;
			s.Send(Msg("LC_VER_CH", "VER", Settings.Version, "SUCC", ok));
		}

		void CL_RESOURCE_VER(Session s, Hashtable req)
		{
			bool update = Text(req, "VER") != Settings.ResVersion;
			s.Send(Msg("LC_RESOURCE_VER", "UPDATE", update, "URL", "", "FAILNAME", "", "RVER", Settings.ResVersion));
		}

		// Statistics only: no reply.
		void CL_INSTALL(Session s, Hashtable req) { }
		void CL_LOGIN_UI(Session s, Hashtable req) { }

		void CL_CLOSE(Session s, Hashtable req)
		{
			s.Close();
		}

		/// <summary>The SDK account check: any login id maps to the one account; an empty one fails.</summary>
		void CL_SAUTH_LOGIN(Session s, Hashtable req)
		{
			string loginUid = Text(req, "LoginUid");
			bool ok = loginUid.Length > 0;
			s.Send(Msg("LC_SAUTH_LOGIN", "SUCC", ok, "UID", ok ? State.Uid : "", "LOGIN_NAME", loginUid,
				"LOGIN_UID", loginUid, "USER_NAME", ok ? State.Player.Nick : ""));
		}

		/// <summary>The server list: one game server, at this machine's address and the bound game port.</summary>
		void CS_ACCOUNT_LOGIN(Session s, Hashtable req)
		{
			PlayerState p = State.Player;
			Hashtable server = Entry("GROUP", Settings.ServerGroup, "STATE", Settings.ServerState, "NAME", Settings.ServerName,
				"IP", Settings.Host, "PORT", GamePort, "USERCOUNT", 1, "VER", Settings.Version, "RVER", Settings.ResVersion,
				"KEYID", p.Created ? p.Key : 0, "NICK", p.Created ? p.Nick : "", "LV", p.Lv, "LOGOUTTIME", p.LogoutTime);
			s.Send(Msg("SC_ACCOUNT_LOGIN", "UID", State.Uid, "GINFO", new ArrayList { server }));
		}
	}
}
