/// <summary>
/// Purchase back-end chosen by platform: NORMAL (editor and desktop, receipts checked by the game
/// server), IOS (App Store) and NeteaseSDK (Android SDK store). Sent as its number and its name.
/// </summary>
public enum PURCHASE_SERVICE
{
	NORMAL = 0,
	IOS = 1,
	NeteaseSDK = 2,
}
