using System;
using System.Net.NetworkInformation;
using UnityEngine;

/// <summary>
/// Facts about this device that the login and statistics messages carry. The device id is made
/// once and kept in PlayerPrefs; a desktop has no phone number or carrier, so those are empty.
/// </summary>
public class DeviceInfo
{
	private const string UDID_KEY = "__device_udid";

	public static string GetUDID()
	{
		string udid = PlayerPrefs.GetString(UDID_KEY);
		if (string.IsNullOrEmpty(udid))
		{
			udid = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(UDID_KEY, udid);
			PlayerPrefs.Save();
		}
		return udid;
	}

	public static string GetDeviceModel()
	{
		return Environment.MachineName;
	}

	public static string GetOSName()
	{
		return Environment.OSVersion.Platform.ToString();
	}

	public static string GetOSVersion()
	{
		return Environment.OSVersion.Version.ToString();
	}

	/// <summary>
	/// The hardware address of the first working network interface that is not the loopback one.
	/// </summary>
	public static string GetMacAddress()
	{
		try
		{
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
					return nic.GetPhysicalAddress().ToString();
			}
		}
		catch (Exception e)
		{
			Util.CustomLog("DeviceInfo.GetMacAddress: " + e.Message);
		}
		return string.Empty;
	}

	public static string GetNetwork()
	{
		return Application.internetReachability == NetworkReachability.NotReachable ? "NONE" : "WIFI";
	}

	public static string GetISP()
	{
		return string.Empty;
	}

	public static string GetPhoneNumber()
	{
		return string.Empty;
	}

	public static int GetDeviceWidth()
	{
		return CResolution.GetInstance().Width;
	}

	public static int GetDeviceHeight()
	{
		return CResolution.GetInstance().Height;
	}

	public static void OpenSystemWebClient(string url)
	{
		Application.OpenURL(url);
	}
}
