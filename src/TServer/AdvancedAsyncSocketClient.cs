using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace TServer
{
	/// <summary>
	/// TCP client for delimited messages: Send appends the delimiter, and the receive loop (on a
	/// worker thread) splits the stream on it and raises OnReceive once per message. OnClose is
	/// raised when the other side closes, OnError when connecting, sending or receiving fails;
	/// closing it here raises neither.
	/// </summary>
	public class AdvancedAsyncSocketClient : IAsyncSocketClient
	{
		static int s_LastId = 0;

		readonly byte[] m_Delimiter;
		readonly List<byte> m_Received = new List<byte>();
		readonly object m_SendLock = new object();
		readonly string m_ClientId;
		Socket m_Socket = null;
		volatile bool m_bConnected = false;
		volatile bool m_bClosed = false;

		public event EventHandler<AsyncSocketConnectionEventArgs> OnConnect;
		public event EventHandler<AsyncSocketConnectionEventArgs> OnClose;
		public event EventHandler<AsyncSocketErrorEventArgs> OnError;
		public event EventHandler<AsyncSocketSendEventArgs> OnSend;
		public event EventHandler<AsyncSocketReceiveEventArgs> OnReceive;

		public AdvancedAsyncSocketClient(byte[] delimiter)
		{
			m_Delimiter = delimiter;
			m_ClientId = Interlocked.Increment(ref s_LastId).ToString();
		}

		public string ClientId { get { return m_ClientId; } }
		public Socket ClientSocket { get { return m_Socket; } }
		public bool IsConnected { get { return m_bConnected && m_Socket != null && m_Socket.Connected; } }

		/// <summary>
		/// Returns at once; OnConnect or OnError follows from a worker thread.
		/// </summary>
		public void Connect(string host, int port)
		{
			m_bClosed = false;
			Socket socket;
			IPAddress address;
			try
			{
				address = Dns.GetHostAddresses(host)[0];
				socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				socket.NoDelay = true;
			}
			catch (Exception e)
			{
				Fail(e);
				return;
			}
			m_Socket = socket;
			Task.Run(() => Run(socket, new IPEndPoint(address, port)));
		}

		async Task Run(Socket socket, IPEndPoint endPoint)
		{
			try
			{
				await socket.ConnectAsync(endPoint);
			}
			catch (Exception e)
			{
				// A socket that never connected is not handed out: the callers' error paths
				// disconnect ClientSocket when there is one, which .NET refuses on it.
				socket.Close();
				if (m_Socket == socket)
					m_Socket = null;
				if (!m_bClosed)
					Fail(e);
				return;
			}
			m_bConnected = true;
			if (OnConnect != null)
				OnConnect(this, new AsyncSocketConnectionEventArgs());

			byte[] buffer = new byte[8192];
			while (true)
			{
				int count;
				try
				{
					count = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), SocketFlags.None);
				}
				catch (Exception e)
				{
					// A socket closed or shut down on this side ends the loop without an event.
					if (!m_bClosed && !(e is ObjectDisposedException)
						&& !(e is SocketException && ((SocketException)e).SocketErrorCode == SocketError.OperationAborted))
						Fail(e);
					m_bConnected = false;
					return;
				}
				if (count == 0)
					break;
				Split(buffer, count);
			}
			// Ended by the other side: closed here too, so ClientSocket no longer reads as connected.
			m_bConnected = false;
			socket.Close();
			if (!m_bClosed && OnClose != null)
				OnClose(this, new AsyncSocketConnectionEventArgs());
		}

		/// <summary>
		/// Raises OnReceive for every delimiter in the data received so far; the rest waits for
		/// the next read.
		/// </summary>
		void Split(byte[] buffer, int count)
		{
			for (int i = 0; i < count; i++)
				m_Received.Add(buffer[i]);

			int start = 0;
			int found;
			while ((found = IndexOfDelimiter(start)) >= 0)
			{
				byte[] message = m_Received.GetRange(start, found - start).ToArray();
				start = found + m_Delimiter.Length;
				if (OnReceive != null)
					OnReceive(this, new AsyncSocketReceiveEventArgs(message));
			}
			m_Received.RemoveRange(0, start);
		}

		int IndexOfDelimiter(int start)
		{
			for (int i = start; i <= m_Received.Count - m_Delimiter.Length; i++)
			{
				int j = 0;
				while (j < m_Delimiter.Length && m_Received[i + j] == m_Delimiter[j])
					j++;
				if (j == m_Delimiter.Length)
					return i;
			}
			return -1;
		}

		public void Send(byte[] data)
		{
			byte[] message = new byte[data.Length + m_Delimiter.Length];
			Buffer.BlockCopy(data, 0, message, 0, data.Length);
			Buffer.BlockCopy(m_Delimiter, 0, message, data.Length, m_Delimiter.Length);
			try
			{
				lock (m_SendLock)
				{
					m_Socket.Send(message);
				}
			}
			catch (Exception e)
			{
				Fail(e);
				return;
			}
			if (OnSend != null)
				OnSend(this, new AsyncSocketSendEventArgs());
		}

		/// <summary>
		/// Safe to call more than once, and before Connect.
		/// </summary>
		public void Close()
		{
			m_bClosed = true;
			m_bConnected = false;
			if (m_Socket != null)
				m_Socket.Close();
		}

		void Fail(Exception e)
		{
			m_bConnected = false;
			Util.CustomLogError("socket " + m_ClientId + ": " + e.Message);
			if (OnError != null)
				OnError(this, new AsyncSocketErrorEventArgs());
		}
	}
}
