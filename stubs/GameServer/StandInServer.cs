// Stand-in for the game's login and game servers: sockets, framing, sessions, dispatch and heartbeat.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class ServerSettings
	{
		public string Host = "127.0.0.1";
		public int LoginPort = 9000, GamePort = 9001;
		public string EncryptionKey = "";
		public int HeartbeatSeconds = 15;
		public string ServerName = "Local", ServerState = "GOOD", Version = "1.0.0", ResVersion = "0";
		public int ServerGroup = 1;
		public string Notice = "", LoginNotice = "";
		public bool Log = true;
		public bool TimerDiscount = false;   // the timed hero-summon discount runs (to the week's end)
	}

	/// <summary>One client connection: lines ending in \r\n, each an encrypted MiniJSON object.</summary>
	public class Session
	{
		static readonly byte[] s_Delimiter = { (byte)'\r', (byte)'\n' };

		public readonly bool IsGame;
		public bool LoggedIn;
		internal readonly TcpClient m_Client;
		readonly StandInServer m_Server;
		readonly TooEncryption.Encryption m_Cipher = new TooEncryption.Encryption();
		readonly object m_SendLock = new object();

		internal Session(StandInServer server, TcpClient client, bool isGame)
		{
			m_Server = server;
			m_Client = client;
			IsGame = isGame;
		}

		public void Send(Hashtable msg)
		{
			string json = global::MiniJSON.MiniJSON.JsonEncode(msg);
			byte[] data = Encoding.UTF8.GetBytes(m_Cipher.EncryptString(json, m_Server.Settings.EncryptionKey));
			m_Server.Log((IsGame ? "game" : "login") + " <- " + msg["NAME"]);
			try
			{
				lock (m_SendLock)
				{
					NetworkStream stream = m_Client.GetStream();
					stream.Write(data, 0, data.Length);
					stream.Write(s_Delimiter, 0, s_Delimiter.Length);
				}
			}
			catch (Exception e)
			{
				m_Server.Log("send failed: " + e.Message);
				Close();
			}
		}

		public void Close()
		{
			try { m_Client.Close(); } catch (Exception) { }
		}

		internal void ReadLoop()
		{
			List<byte> buffer = new List<byte>();
			byte[] chunk = new byte[8192];
			try
			{
				NetworkStream stream = m_Client.GetStream();
				int read;
				while ((read = stream.Read(chunk, 0, chunk.Length)) > 0)
				{
					for (int i = 0; i < read; i++)
					{
						int n = buffer.Count;
						if (chunk[i] == '\n' && n > 0 && buffer[n - 1] == '\r')
						{
							string frame = Encoding.UTF8.GetString(buffer.ToArray(), 0, n - 1);
							buffer.Clear();
							if (frame.Length > 0) Receive(frame);
						}
						else
						{
							buffer.Add(chunk[i]);
						}
					}
				}
			}
			catch (Exception e)
			{
				if (!(e is IOException) && !(e is ObjectDisposedException)) m_Server.Log("read failed: " + e);
			}
			m_Server.Closed(this);
		}

		void Receive(string frame)
		{
			Hashtable req = null;
			try
			{
				req = global::MiniJSON.MiniJSON.JsonDecode(m_Cipher.DecryptString(frame, m_Server.Settings.EncryptionKey)) as Hashtable;
			}
			catch (Exception e)
			{
				m_Server.Log("undecodable frame: " + e.Message);
			}
			if (req == null || req["NAME"] == null) return;
			m_Server.Dispatch(this, req);
		}
	}

	/// <summary>
	/// Plays both servers for the one account in State. Start(0, 0) binds free loopback ports.
	/// Handlers are the methods named after a request (CL_..., CS_...) taking (Session, Hashtable).
	/// </summary>
	public partial class StandInServer
	{
		public ServerSettings Settings;
		public AccountState State;
		public int LoginPort { get; private set; }
		public int GamePort { get; private set; }

		readonly Dictionary<string, MethodInfo> m_Handlers = new Dictionary<string, MethodInfo>();
		readonly List<Session> m_Sessions = new List<Session>();
		TcpListener m_LoginListener, m_GameListener;
		Timer m_Heartbeat;
		volatile bool m_Running;

		/// <summary>Reads settings.json and account.json from dataDir (default: beside the program).</summary>
		public StandInServer(string dataDir = null)
		{
			dataDir = dataDir ?? AppContext.BaseDirectory;
			Settings = AccountState.LoadJson<ServerSettings>(Path.Combine(dataDir, "settings.json"));
			State = AccountState.Load(Path.Combine(dataDir, "account.json"));
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
			{
				ParameterInfo[] ps = m.GetParameters();
				if ((m.Name.StartsWith("CL_") || m.Name.StartsWith("CS_")) && ps.Length == 2 && ps[0].ParameterType == typeof(Session))
					m_Handlers[m.Name] = m;
			}
		}

		/// <summary>Binds 127.0.0.1 on the given ports (0 = a free one) and returns the bound ports.</summary>
		public (int login, int game) Start(int loginPort, int gamePort)
		{
			m_LoginListener = new TcpListener(IPAddress.Loopback, loginPort);
			m_GameListener = new TcpListener(IPAddress.Loopback, gamePort);
			m_LoginListener.Start();
			m_GameListener.Start();
			LoginPort = ((IPEndPoint)m_LoginListener.LocalEndpoint).Port;
			GamePort = ((IPEndPoint)m_GameListener.LocalEndpoint).Port;
			m_Running = true;
			new Thread(() => AcceptLoop(m_LoginListener, false)) { IsBackground = true, Name = "login accept" }.Start();
			new Thread(() => AcceptLoop(m_GameListener, true)) { IsBackground = true, Name = "game accept" }.Start();
			int period = Math.Max(1, Settings.HeartbeatSeconds) * 1000;
			m_Heartbeat = new Timer(_ => Push(Msg("SC_HERATBEAT")), null, period, period);
			Log("login server on 127.0.0.1:" + LoginPort + ", game server on 127.0.0.1:" + GamePort);
			return (LoginPort, GamePort);
		}

		public void Stop()
		{
			m_Running = false;
			if (m_Heartbeat != null) m_Heartbeat.Dispose();
			try { m_LoginListener.Stop(); } catch (Exception) { }
			try { m_GameListener.Stop(); } catch (Exception) { }
			Session[] sessions;
			lock (m_Sessions) sessions = m_Sessions.ToArray();
			foreach (Session s in sessions) s.Close();
		}

		/// <summary>Sends a message to every logged-in game session (heartbeat and other pushes).</summary>
		public void Push(Hashtable msg)
		{
			Session[] sessions;
			lock (m_Sessions) sessions = m_Sessions.Where(s => s.IsGame && s.LoggedIn).ToArray();
			foreach (Session s in sessions) s.Send(msg);
		}

		/// <summary>Closes every game connection, as a server that drops its clients.</summary>
		public void DropGameSessions()
		{
			Session[] sessions;
			lock (m_Sessions) sessions = m_Sessions.Where(s => s.IsGame).ToArray();
			foreach (Session s in sessions) s.Close();
		}

		void AcceptLoop(TcpListener listener, bool game)
		{
			while (m_Running)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				client.NoDelay = true;
				Session session = new Session(this, client, game);
				lock (m_Sessions) m_Sessions.Add(session);
				Log((game ? "game" : "login") + " connection");
				new Thread(session.ReadLoop) { IsBackground = true, Name = game ? "game session" : "login session" }.Start();
			}
		}

		internal void Closed(Session session)
		{
			lock (m_Sessions) m_Sessions.Remove(session);
			session.Close();
			if (session.IsGame && session.LoggedIn)
			{
				lock (State) State.Player.LogoutTime = DateTime.Now.Ticks;
			}
		}

		internal void Dispatch(Session session, Hashtable req)
		{
			string name = req["NAME"].ToString();
			Log((session.IsGame ? "game" : "login") + " -> " + name);
			MethodInfo handler;
			if (!m_Handlers.TryGetValue(name, out handler))
			{
				Log("no handler for " + name);
				session.Send(Msg("SC_FAILPACKET", "pkName", name, "reason", "UNKNOWN"));
				return;
			}
			lock (State)
			{
				try
				{
					handler.Invoke(this, new object[] { session, req });
				}
				catch (TargetInvocationException e)
				{
					Log(name + " failed: " + e.InnerException);
					session.Send(Msg("SC_FAILPACKET", "pkName", name, "reason", "ERROR"));
				}
			}
		}

		internal void Log(string text)
		{
			if (Settings.Log) Console.WriteLine("[server] " + text);
		}

		// ---- message helpers --------------------------------------------------------------

		/// <summary>Builds a message: NAME, then key/value pairs. Numbers become decimal text, booleans "True"/"False".</summary>
		public static Hashtable Msg(string name, params object[] kv)
		{
			Hashtable ht = new Hashtable();
			ht["NAME"] = name;
			for (int i = 0; i + 1 < kv.Length; i += 2) ht[kv[i]] = Value(kv[i + 1]);
			return ht;
		}

		/// <summary>A list entry: key/value pairs like Msg, without NAME.</summary>
		public static Hashtable Entry(params object[] kv)
		{
			Hashtable ht = new Hashtable();
			for (int i = 0; i + 1 < kv.Length; i += 2) ht[kv[i]] = Value(kv[i + 1]);
			return ht;
		}

		static object Value(object v)
		{
			if (v == null) return "";
			if (v is string || v is Hashtable || v is ArrayList) return v;
			if (v is bool) return (bool)v ? "True" : "False";
			if (v is float) return ((float)v).ToString(CultureInfo.InvariantCulture);
			if (v is double) return ((double)v).ToString(CultureInfo.InvariantCulture);
			if (v is IFormattable) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
			if (v is IEnumerable) return List((IEnumerable)v);
			return v.ToString();
		}

		/// <summary>A JSON array: entries that are Hashtables stay, other values become text.</summary>
		public static ArrayList List(IEnumerable items)
		{
			ArrayList list = new ArrayList();
			foreach (object o in items) list.Add(o is Hashtable ? o : Value(o));
			return list;
		}

		static string Text(Hashtable req, string key)
		{
			object v = req[key];
			return v == null ? "" : v.ToString();
		}

		static int Int(Hashtable req, string key, int def = 0)
		{
			double d;
			return double.TryParse(Text(req, key), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : def;
		}

		static float Float(Hashtable req, string key)
		{
			float f;
			return float.TryParse(Text(req, key), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
		}

		static bool Flag(Hashtable req, string key)
		{
			string t = Text(req, key);
			return t.Equals("True", StringComparison.OrdinalIgnoreCase) || t == "1";
		}

		static List<int> Ints(Hashtable req, string key)
		{
			List<int> result = new List<int>();
			ArrayList list = req[key] as ArrayList;
			if (list == null) return result;
			foreach (object o in list)
			{
				int n;
				if (o != null && int.TryParse(o.ToString(), out n)) result.Add(n);
			}
			return result;
		}
	}
}
