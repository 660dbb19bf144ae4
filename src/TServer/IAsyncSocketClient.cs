using System;
using System.Net.Sockets;

namespace TServer
{
	/// <summary>
	/// A TCP client that sends and receives whole messages. Its events may be raised on socket
	/// threads.
	/// </summary>
	public interface IAsyncSocketClient
	{
		string ClientId { get; }
		// Null before Connect.
		Socket ClientSocket { get; }
		bool IsConnected { get; }

		void Connect(string host, int port);
		void Send(byte[] data);
		void Close();

		event EventHandler<AsyncSocketConnectionEventArgs> OnConnect;
		event EventHandler<AsyncSocketConnectionEventArgs> OnClose;
		event EventHandler<AsyncSocketErrorEventArgs> OnError;
		event EventHandler<AsyncSocketSendEventArgs> OnSend;
		event EventHandler<AsyncSocketReceiveEventArgs> OnReceive;
	}
}
