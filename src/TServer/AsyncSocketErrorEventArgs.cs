using System;

namespace TServer
{
	/// <summary>
	/// Raised when connecting, sending or receiving fails.
	/// </summary>
	public class AsyncSocketErrorEventArgs : EventArgs
	{
	}
}
