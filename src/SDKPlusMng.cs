using System.Collections;
using UnityEngine;

/// <summary>
/// Extra SDK web pages: the server answers a CS_SDK_WEB request with SC_SDK_WEB, whose URL (with
/// the sign-in token in it) is opened in the system browser.
/// </summary>
public class SDKPlusMng
{
	public enum SDKType
	{
	}

	private static SDKPlusMng instance;
	public static SDKPlusMng GetInstance()
	{
		if (instance == null)
			instance = new SDKPlusMng();
		return instance;
	}

	public void HandleToken(Hashtable packet)
	{
		string url = packet.ContainsKey("URL") ? packet["URL"].ToString() : string.Empty;
		if (string.IsNullOrEmpty(url))
		{
			Util.CustomLogError("SDKPlusMng.HandleToken: no URL in SC_SDK_WEB");
			return;
		}
		DeviceInfo.OpenSystemWebClient(url);
	}
}
