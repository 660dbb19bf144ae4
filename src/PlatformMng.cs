using UnityEngine;

/// <summary>
/// The platform layer: channel, versions, SDK start-up and sign-in, store purchases. This build
/// has no platform SDK, so the channel is the desktop one, Init completes at once and Login signs
/// in with the device's guest account; the login server still verifies that account.
/// </summary>
public class PlatformMng
{
	public const string APP_VERSION = "1.0.0";
	private const string DESKTOP_CHANNEL = "pc";
	private const string GUEST_PREFIX = "guest_";

	private static PlatformMng instance;
	public static PlatformMng SELF
	{
		get
		{
			if (instance == null)
				instance = new PlatformMng();
			return instance;
		}
	}

	private bool m_bInited = false;
	private static bool m_bLogined = false;

	public bool hasPlatformInited()
	{
		return m_bInited;
	}

	/// <summary>
	/// Marks the platform ready, raises SDK_INITED and lets the logo scene start its logos.
	/// </summary>
	public void Init()
	{
		m_bInited = true;
		EventDispatcher.SELF.Publish(EventDefine.SDK_INITED);
		Logo logo = Logo.GetInstance();
		if (logo)
			logo.OnPlatformInited();
	}

	public static bool HasPlatformLogined()
	{
		return m_bLogined;
	}

	/// <summary>
	/// Signs in with the guest account of this device and raises SDK_LOGINED(true).
	/// </summary>
	public void Login()
	{
		string uid = GUEST_PREFIX + DeviceInfo.GetUDID();
		PlayerData.CURRENTPLAYER.SetUserId(uid);
		PlayerData.CURRENTPLAYER.SdkUid = uid;
		PlayerData.CURRENTPLAYER.SdkSession = string.Empty;
		m_bLogined = true;
		EventDispatcher.SELF.Publish(EventDefine.SDK_LOGINED, true);
	}

	public static string GetChannel()
	{
		return DESKTOP_CHANNEL;
	}

	public static string GetAppChannel()
	{
		return DESKTOP_CHANNEL;
	}

	public static string GetAppVersion()
	{
		return APP_VERSION;
	}

	/// <summary>
	/// "ios", "android", or "pc" for every desktop and editor platform.
	/// </summary>
	public static string GetPlatformName()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			return "ios";
		if (Application.platform == RuntimePlatform.Android)
			return "android";
		return "pc";
	}

	public static bool IsAppStore()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	/// <summary>
	/// The guest uid an account had before it was bound to a platform account; a device guest
	/// account is never bound, so there is none.
	/// </summary>
	public static string GetOriginGuestUid()
	{
		return string.Empty;
	}

	/// <summary>
	/// Only the 360 channel carries extra account data for an order; this channel has none.
	/// </summary>
	public void Set360IDInfo()
	{
	}

	/// <summary>
	/// Without a platform store nothing can be paid: the order is closed unpaid at once.
	/// </summary>
	public static void BuyItem(PaymentMng.PaymentInfo payment)
	{
		Util.CustomLog("PlatformMng.BuyItem: no platform store, order " + payment.orderId + " not paid");
		PaymentMng.GetInstance().CancelBuy();
	}

	/// <summary>
	/// True when the platform showed its own exit dialog; there is none here, so the game's quit
	/// box is used.
	/// </summary>
	public static bool OpenExitView()
	{
		return false;
	}
}
