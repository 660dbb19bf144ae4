using System;

namespace TServer
{
	/// <summary>
	/// Raised when the client has connected, or when the other side has closed the connection.
	/// </summary>
	public class AsyncSocketConnectionEventArgs : EventArgs
	{
	}
}
