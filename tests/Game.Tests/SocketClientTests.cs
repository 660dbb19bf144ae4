/*
 * Checks AdvancedAsyncSocketClient's "\r\n" framing against a loopback listener. Connect wires the
 * receive and connect handlers, accepts the server end and waits for the client's connect event.
 * Tests then write raw bytes from the server end and poll what the client delivered.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TServer;
using Xunit;

// The framing rules of the game's socket client: "\r\n"-delimited messages over TCP.
public class SocketClientTests
{
	/// <summary>
	/// Filled from the receive callback and read by the test thread, so every access locks the
	/// list.
	/// </summary>
	readonly List<string> m_Received = new List<string>();
	readonly ManualResetEventSlim m_Connected = new ManualResetEventSlim();
	readonly AdvancedAsyncSocketClient m_Client = new AdvancedAsyncSocketClient(Encoding.UTF8.GetBytes("\r\n"));

	// Connects the client to a loopback listener and returns the server's end.
	Socket Connect()
	{
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		m_Client.OnConnect += (s, e) => m_Connected.Set();
		m_Client.OnReceive += (s, e) => { lock (m_Received) m_Received.Add(Encoding.UTF8.GetString(e.ReceiveByte)); };
		m_Client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
		Socket server = listener.AcceptSocket();
		listener.Stop();
		Assert.True(m_Connected.Wait(5000));
		return server;
	}

	string[] WaitForMessages(int count)
	{
		// Polls at most 500 times with 10 ms sleeps, about 5 s, then returns whatever arrived; a
		// count of 0 returns at once.
		for (int i = 0; i < 500; i++)
		{
			lock (m_Received)
				if (m_Received.Count >= count)
					return m_Received.ToArray();
			Thread.Sleep(10);
		}
		lock (m_Received)
			return m_Received.ToArray();
	}

	[Fact]
	public void MessageSplitAcrossReadsArrivesOnceWhole()
	{
		using (Socket server = Connect())
		{
			server.Send(Encoding.UTF8.GetBytes("first part,"));
			Thread.Sleep(100);
			server.Send(Encoding.UTF8.GetBytes(" second part\r"));
			Thread.Sleep(100);
			// A lone "\r" is not the delimiter, so nothing is delivered yet.
			Assert.Empty(WaitForMessages(0));
			server.Send(Encoding.UTF8.GetBytes("\n"));
			Assert.Equal(new[] { "first part, second part" }, WaitForMessages(1));
		}
		m_Client.Close();
	}

	[Fact]
	public void TwoMessagesInOneReadArriveSeparatelyInOrder()
	{
		using (Socket server = Connect())
		{
			server.Send(Encoding.UTF8.GetBytes("one\r\ntwo\r\nthree"));
			// "three" has no delimiter, so only two messages arrive.
			Assert.Equal(new[] { "one", "two" }, WaitForMessages(2));
		}
		m_Client.Close();
	}

	[Fact]
	public void SendWritesTheMessageAndTheDelimiter()
	{
		using (Socket server = Connect())
		{
			m_Client.Send(Encoding.UTF8.GetBytes("hello"));
			byte[] buffer = new byte[64];
			int count = 0;
			server.ReceiveTimeout = 5000;
			// Receive may return fewer bytes, so the loop reads until all seven ("hello" plus
			// "\r\n") are in.
			while (count < 7)
				count += server.Receive(buffer, count, buffer.Length - count, SocketFlags.None);
			Assert.Equal("hello\r\n", Encoding.UTF8.GetString(buffer, 0, count));
		}
		m_Client.Close();
	}
}
