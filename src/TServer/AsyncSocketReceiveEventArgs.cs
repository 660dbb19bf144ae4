using System;

namespace TServer
{
	/// <summary>
	/// One received message, without its delimiter.
	/// </summary>
	public class AsyncSocketReceiveEventArgs : EventArgs
	{
		public byte[] ReceiveByte;

		public AsyncSocketReceiveEventArgs(byte[] receiveByte)
		{
			ReceiveByte = receiveByte;
		}
	}
}
