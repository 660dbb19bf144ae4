using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers used all over the game: logging, number text, chance rolls.
/// </summary>
public class Util
{
	static Util instance = null;

	// Set at launch (Logo) and when the floor heroes were requested (FloorMng).
	public static DateTime g_date2;
	public static DateTime g_Herodate;

	// Player names are 2 to 12 wide, a character outside ASCII counting as 2.
	const int NAME_MIN_WIDTH = 2;
	const int NAME_MAX_WIDTH = 12;

	static float s_LogTimeStart = 0.0f;

	static readonly System.Random s_Random = new System.Random();

	public static Util GetInstance()
	{
		if (instance == null)
			instance = new Util();
		return instance;
	}

	public static void CustomLog(string msg)
	{
		Debug.Log(msg);
	}

	public static void CustomLogError(string msg)
	{
		Debug.LogError(msg);
	}

	public static void LogTimeStart(string msg)
	{
		s_LogTimeStart = Time.realtimeSinceStartup;
		Debug.Log(msg);
	}

	// Logs the time since the last LogTimeStart.
	public static void LogTimeEnd(string msg)
	{
		Debug.Log(msg + " (" + (Time.realtimeSinceStartup - s_LogTimeStart).ToString("0.000", CultureInfo.InvariantCulture) + " s)");
	}

	public static bool IsEditor()
	{
		return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
	}

	// Thousands separated by commas: 1234567 gives "1,234,567".
	public string GetNumberFormat(long value)
	{
		return value.ToString("#,0", CultureInfo.InvariantCulture);
	}

	public string GetNumberFormat(float value)
	{
		return value.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Drops the fraction of a computed cost; the small margin keeps 90 * 1.0f from becoming 89.
	/// </summary>
	public int FloatToInt(float value)
	{
		return (int)Math.Floor(value + 0.001f);
	}

	public static float round(float value, int digits)
	{
		return (float)Math.Round(value, digits);
	}

	public static Vector3 Round(Vector3 v, int digits)
	{
		return new Vector3(round(v.x, digits), round(v.y, digits), round(v.z, digits));
	}

	/// <summary>
	/// Breaks the line before the first sep, so "Name(x10)" shows its count on a second line.
	/// </summary>
	public static string NewLine(string text, char sep)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		int index = text.IndexOf(sep);
		if (index <= 0)
			return text;
		return text.Insert(index, "\n");
	}

	public static bool CheckPlayerNameLength(string name)
	{
		if (name == null)
			return false;
		int width = 0;
		foreach (char c in name.Trim())
			width += c < 128 ? 1 : 2;
		return width >= NAME_MIN_WIDTH && width <= NAME_MAX_WIDTH;
	}

	// A number in [0, max).
	public float xRandomF(float max)
	{
		return (float)s_Random.NextDouble() * max;
	}

	// Rolls a chance given in percent.
	public bool DoHaveChance(float percent)
	{
		return s_Random.NextDouble() * 100.0 < percent;
	}

	public bool SphereIntersection(Vector3 a, Vector3 b, float radiusA, float radiusB)
	{
		return Vector3.Distance(a, b) <= radiusA + radiusB;
	}

	/// <summary>
	/// Frees what is no longer used after a scene or battle change.
	/// </summary>
	public void Optimization()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
}
