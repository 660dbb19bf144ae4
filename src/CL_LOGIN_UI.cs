/*
 * Builds a CL_LOGIN_UI record of device and channel data plus ReachTime, the double argument as
 * text in the current culture.
 */
using System;

[Serializable]
public class CL_LOGIN_UI : PacketWorker
{
	public CL_LOGIN_UI(double time)
	{
		this.addName("CL_LOGIN_UI");
		
		@add("MAC", DeviceInfo.GetMacAddress());
		@add("UDID", DeviceInfo.GetUDID());
		@add("OSName", DeviceInfo.GetOSName());
		@add("OSVer", DeviceInfo.GetOSVersion());
		
		@add("AppChannel", PlatformMng.GetAppChannel());
		@add("Channel", PlatformMng.GetChannel());
		
		@add("DeviceModel", DeviceInfo.GetDeviceModel());
		
		@add("ReachTime", time.ToString());
	}
}
