using System;

namespace TServer
{
	/// <summary>
	/// Raised after a message has been handed to the socket.
	/// </summary>
	public class AsyncSocketSendEventArgs : EventArgs
	{
	}
}
