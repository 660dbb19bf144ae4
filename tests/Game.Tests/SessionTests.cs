extern alias server;
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The session around the screens: reconnect and heartbeat, level-up, invasion alerts, the
/// "not enough" prompts and the guide screens.
/// </summary>
public class SessionTests
{
	[Fact]
	public void DroppedGameConnectionReconnectsAndTheHeartbeatIsAnswered()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			game.Server.Settings.Log = true;
			int gold = PlayerData.CURRENTPLAYER.Gold;

			// The game server drops the connection: the reconnect panel shows, the game connects
			// again and logs in with CS_RELOGIN; its RESUCCPACKET closes the panel.
			game.Server.DropGameSessions();
			Assert.True(GameStart.RunUntil(() => GameStart.Find<PanelReConnect>() != null), "no reconnect panel\n" + game.Log);
			Assert.True(GameStart.RunUntil(() => GameStart.Find<PanelReConnect>() == null), "the reconnect panel stayed\n" + game.Log);
			Assert.Contains("[server] game -> CS_RELOGIN", game.Log);
			Assert.True(GameMng.m_bInGame);
			Assert.NotNull(GameStart.Find<PanelMainPage>());
			Assert.Equal(gold, PlayerData.CURRENTPLAYER.Gold);

			// The new session is logged in: the server's heartbeat reaches it and is answered.
			game.Server.Push(server::GameServer.StandInServer.Msg("SC_HERATBEAT"));
			Assert.True(GameStart.RunUntil(() => game.Log.Contains("[server] game -> CS_HERATBEAT")), "no heartbeat answer\n" + game.Log);
		}
	}
}
