/*
 * Turns outgoing messages into bytes for a socket. An object is JSON-encoded with MiniJSON,
 * encrypted by Cyper with uid as the key, converted to UTF-8 and passed to the sender's Send. One
 * shared instance is created lazily through Instance. ReSendData takes text that is already JSON,
 * and only SendData checks the connection first.
 */
using UnityEngine;

using System.Text;

using MiniJSON;

using TServer;

using TooEncryption;

class SendJSon
{
    /// <summary>
    /// Passed as the key to every EncryptString call in this class.
    /// </summary>
    public const string uid = "ENCRYPTION_KEY";
    
    private static SendJSon _inst = null;
    public Encryption Cyper = new Encryption();

    //-------------------------------------------------------------------

	SendJSon()
	{
	}

    //-------------------------------------------------------------------

    private static object syncRoot = new object();
    public static SendJSon Instance
    {
        get
        {
            // Creation happens under syncRoot, so concurrent first calls still create only one
            // instance.
            lock (syncRoot)
            {
                if (_inst == null)
                {
                    _inst = new SendJSon();
                }
            }
            return _inst;
        }
    }

    //-------------------------------------------------------------------

    public void ReSendData(IAsyncSocketClient sender, string msg)
    {
        // 암호화 구간 ---------------------------------------------
        string encrypted = Cyper.EncryptString(msg, uid);
        //----------------------------------------------------------

        byte[] Buff = Encoding.UTF8.GetBytes(encrypted);
        sender.Send(Buff);
    }
	
    public void WithoutCloseSendData(IAsyncSocketClient sender, object msg)
    {
        string str = MiniJSON.MiniJSON.JsonEncode(msg);

        // 암호화 구간 ---------------------------------------------
        str = Cyper.EncryptString(str, uid);
        //----------------------------------------------------------

        byte[] Buff = Encoding.UTF8.GetBytes(str);
        sender.Send(Buff);
    }
	
    public void SendData(IAsyncSocketClient sender, object msg)
    {
		// Sends nothing and reports no error when there is no sender, no socket, or no connection.
		if (sender == null || sender.ClientSocket == null || sender.IsConnected == false)
            return;

        string str = MiniJSON.MiniJSON.JsonEncode(msg);
        
        // Logs only the length of the JSON text, or 0 if encoding returned null, and never its
        // content.
        Util.CustomLog("---->SendJSon:SendData : " + (str == null ? 0 : str.Length) + " chars");

        // 암호화 구간 ---------------------------------------------
        str = Cyper.EncryptString(str, uid);
        //----------------------------------------------------------
                        
        byte[] Buff = Encoding.UTF8.GetBytes(str);
        sender.Send(Buff);
    }
}
