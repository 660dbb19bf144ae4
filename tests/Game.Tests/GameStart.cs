extern alias server;
using System;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Starts the game as the host does: the stand-in server on free ports, the host's scenes, scene 0,
/// then frames until the title offers its server; Login presses its start button and runs frames
/// until the main page is up.
/// </summary>
public sealed class GameStart : IDisposable
{
	public readonly server::GameServer.StandInServer Server;
	private readonly TextWriter m_Console;
	private readonly StringWriter m_Log = new StringWriter();

	public GameStart()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		EngineLoop.Reset();
		Assets.Scripts.Table.StaticTable.Reset();
		// As in a fresh process: the player data is static, and the login does not carry everything
		// in it (a shield bought in one test would still stand in the next).
		PlayerData.CURRENTPLAYER = new PlayerData();
		m_Console = Console.Out;
		Console.SetOut(TextWriter.Synchronized(m_Log));
		Server = new server::GameServer.StandInServer();
		Server.Settings.Log = false;
		var ports = Server.Start(0, 0);
		LoginMng.LOGIN_SERVER_IP = "127.0.0.1";
		LoginMng.LOGIN_SERVER_PORT = ports.login;
		Host.Scenes.Register();
		EngineLoop.LoadScene(0);
	}

	public server::GameServer.AccountState State { get { return Server.State; } }

	/// <summary>What the game wrote to its log (Debug.Log*) so far; errors and exceptions start with "Error:".</summary>
	public string Log { get { return m_Log.ToString(); } }

	/// <summary>Frames, with the network given time between them; false when cond never held.</summary>
	public static bool RunUntil(Func<bool> cond, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (cond())
				return true;
			EngineLoop.Frame();
			if (i % 4 == 0)
				Thread.Sleep(1);
		}
		return cond();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	/// <summary>Game frames a fight may take (60 frames a game second).</summary>
	public const int BATTLE_FRAMES = 60 * 300;

	/// <summary>The live object of type T, when it is active.</summary>
	public static T Shown<T>() where T : Component
	{
		T t = Find<T>();
		return (t != null && t.gameObject.activeInHierarchy) ? t : null;
	}

	public static void Wait(Func<bool> cond, string what, int frames = 3000)
	{
		if (!RunUntil(cond, frames))
			throw new Exception("never: " + what);
	}

	/// <summary>The player's tap on a button (press, release, click, as NGUI's camera sends them).</summary>
	public static void Click(Transform button)
	{
		TouchScreen.Tap(button.gameObject);
	}

	/// <summary>The title's start button, then frames until the main page shows.</summary>
	public PanelMainPage Login()
	{
		if (!RunUntil(() => Find<Title>() != null && ServerMng.SELF != null && ServerMng.SELF.ServerList.Count > 0))
			throw new Exception("the title never offered a server\n" + Log);
		Click(Find<Title>().transform.Find("PanelServer/Button_Start"));
		if (!RunUntil(() => Find<PanelMainPage>() != null && Find<Title>() == null))
			throw new Exception("the main page never showed\n" + Log);
		return Find<PanelMainPage>();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		Server.Stop();
		Console.SetOut(m_Console);
	}
}
