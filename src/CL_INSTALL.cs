/*
 * Builds install and sign-in records by calling the inherited addName and add helpers with
 * channel, app version and device data read at construction from PlatformMng, DeviceInfo and
 * GameMng.
 */
using System;
using UnityEngine;

[Serializable]
public class CL_INSTALL : PacketWorker
{
	public CL_INSTALL()
	{
		this.addName("CL_INSTALL");
		// The @ prefix only marks a verbatim identifier, so @add calls the same add method.
		@add("Channel", PlatformMng.GetChannel());
		@add("AppChannel", PlatformMng.GetAppChannel());
		@add("UDID", DeviceInfo.GetUDID());
		@add("OSName", DeviceInfo.GetOSName());
		@add("OSVer", DeviceInfo.GetOSVersion());
		@add("MAC", DeviceInfo.GetMacAddress());
		@add("DeviceModel", DeviceInfo.GetDeviceModel());
	}
}

[Serializable]
public class CL_SAUTH_LOGIN : PacketWorker
{
	/// <summary>
	/// The three arguments are stored as given. IsSandbox and IsDebug are sent as their ToString
	/// text.
	/// </summary>
	public CL_SAUTH_LOGIN(string LoginUid, string Token, string DevId)
	{
		this.addName("CL_SAUTH_LOGIN");
		
		@add("LoginUid", LoginUid);			
		@add("Token", Token);
		@add("DevId", DevId);
		
		@add("IsSandbox", GameMng.IsSandbox().ToString());
		@add("IsDebug", GameMng.IsDebug().ToString());
		
		@add("AppVer", PlatformMng.GetAppVersion());
		@add("Channel", PlatformMng.GetChannel());
		@add("AppChannel", PlatformMng.GetAppChannel());
		@add("Platform", PlatformMng.GetPlatformName());
		
		@add("Network", DeviceInfo.GetNetwork());
		@add("DeviceModel", DeviceInfo.GetDeviceModel());
		@add("OSName", DeviceInfo.GetOSName());
		@add("OSVer", DeviceInfo.GetOSVersion());
		@add("MAC", DeviceInfo.GetMacAddress());
		@add("UDID", DeviceInfo.GetUDID());
		@add("OriginGuestUID", PlatformMng.GetOriginGuestUid());
	}
}
