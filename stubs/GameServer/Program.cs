// Stand-in for the game's login and game servers: console entry, `GameServer [login port] [game port]`.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			StandInServer server = new StandInServer();
			int loginPort = args.Length > 0 ? int.Parse(args[0]) : server.Settings.LoginPort;
			int gamePort = args.Length > 1 ? int.Parse(args[1]) : server.Settings.GamePort;
			var ports = server.Start(loginPort, gamePort);
			Console.WriteLine("login port " + ports.login + ", game port " + ports.game + " (Ctrl+C stops)");

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
