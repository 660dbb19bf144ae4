using UnityEngine;

/// <summary>
/// Logs the start-up milestones with the time since the game launched.
/// </summary>
public static class LogHelper
{
	static float s_LaunchTime = 0.0f;

	public static void OnGameLaunch()
	{
		s_LaunchTime = Time.realtimeSinceStartup;
		Util.CustomLog("[Launch] game launched");
	}

	public static void OnStartUILoadBegin()
	{
		Util.CustomLog("[Launch] start UI loading at " + Elapsed());
	}

	public static void OnStartUILoadEnd()
	{
		Util.CustomLog("[Launch] start UI loaded at " + Elapsed());
	}

	static string Elapsed()
	{
		return (Time.realtimeSinceStartup - s_LaunchTime).ToString("0.00") + " s";
	}
}
