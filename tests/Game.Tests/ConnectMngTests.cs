using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TooEncryption;
using UnityEngine;
using Xunit;

// A request sent through ConnectMng over TOOSocket to a loopback "game server", and replies back
// through the frame loop to ProtocolDispatcher.
public class ConnectMngTests
{
	static readonly Encryption s_Cipher = new Encryption();

	// Frames, with the network given time between them.
	static bool RunUntil(System.Func<bool> cond)
	{
		for (int i = 0; i < 500 && !cond(); i++)
		{
			EngineLoop.Frame();
			Thread.Sleep(10);
		}
		return cond();
	}

	static string Line(string json)
	{
		return s_Cipher.EncryptString(json, SendJSon.uid) + "\r\n";
	}

	[Fact]
	public void RequestGoesOutAsOneLineAndRepliesReachTheirHandlers()
	{
		EngineLoop.Reset();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		TOOSocket socket = new GameObject("TOOSocket").AddComponent<TOOSocket>();
		Hashtable reply = null;
		ProtocolHandler handler = packet => reply = packet;
		ProtocolDispatcher.SELF.RegistProtocolHandle("SC_CONNECT", handler);
		try
		{
			socket.ConnectGameServer("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
			using (Socket server = listener.AcceptSocket())
			using (NetworkStream stream = new NetworkStream(server))
			using (StreamReader reader = new StreamReader(stream, new UTF8Encoding(false)))
			{
				// Once connected, ConnectMng greets the game server with CS_CONNECT.
				Assert.True(RunUntil(() => server.Available > 0));
				Hashtable request = (Hashtable)MiniJSON.MiniJSON.JsonDecode(s_Cipher.DecryptString(reader.ReadLine(), SendJSon.uid));
				Assert.Equal("CS_CONNECT", request["NAME"]);
				Assert.Equal(1, request.Count);

				// A name nobody handles, then the reply, the second split across two writes.
				string second = Line("{\"NAME\":\"SC_CONNECT\",\"REASON\":\"SUCC\"}");
				byte[] first = Encoding.UTF8.GetBytes(Line("{\"NAME\":\"SC_NOBODY_HANDLES_THIS\"}") + second.Substring(0, 10));
				server.Send(first);
				for (int i = 0; i < 5; i++)
				{
					EngineLoop.Frame();
					Thread.Sleep(10);
				}
				Assert.Null(reply);
				server.Send(Encoding.UTF8.GetBytes(second.Substring(10)));
				Assert.True(RunUntil(() => reply != null));
				Assert.Equal("SUCC", reply["REASON"]);
			}
		}
		finally
		{
			ProtocolDispatcher.SELF.RemoveProtocolHandle("SC_CONNECT", handler);
			socket.Sock.Close();
			listener.Stop();
		}
	}
}
