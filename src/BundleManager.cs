using UnityEngine;

/// <summary>
/// Keeps the version of the resource pack installed in the update folder; 0 means only the
/// resources shipped with the app. The login messages report it, and UpdateProcess raises it after
/// installing a newer pack.
/// </summary>
public class BundleManager
{
	private const string RES_VER_KEY = "TOO_RES_VER";

	private static BundleManager instance;
	public static BundleManager GetInstance()
	{
		if (instance == null)
			instance = new BundleManager();
		return instance;
	}

	public int GetResourceVersion()
	{
		return PlayerPrefs.GetInt(RES_VER_KEY);
	}

	public void SetResourceVersion(int version)
	{
		PlayerPrefs.SetInt(RES_VER_KEY, version);
		PlayerPrefs.Save();
	}
}
