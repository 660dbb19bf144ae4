using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers used all over the game: logging, number text, chance rolls, camera moves.
/// </summary>
public class Util
{
	static Util instance = null;

	// Set at launch (Logo) and when the floor heroes were requested (FloorMng).
	public static DateTime g_date2;
	public static DateTime g_Herodate;

	// Loading screen tips are the text rows TIP_FIRST_ID .. TIP_FIRST_ID + TIP_COUNT - 1.
	const int TIP_FIRST_ID = 29001;
	const int TIP_COUNT = 5;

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

	public static string GetGameTipRand()
	{
		return StringMng.GetInstance().Get(TIP_FIRST_ID + s_Random.Next(TIP_COUNT));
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
	/// Whether the position is on the scroll camera's screen along the axis; true when there is no
	/// camera to ask.
	/// </summary>
	public bool IsInCameraViewPort(Vector3 position, Axis axis)
	{
		Camera camera = SceneMng.ScrollCamera;
		if (camera == null)
			return true;
		Vector3 point = camera.WorldToScreenPoint(position);
		return point.y >= 0.0f && point.y <= Screen.height;
	}

	/// <summary>
	/// Shakes the object around where it stands for the given seconds, then puts it back.
	/// </summary>
	public void ShakePosition(GameObject target, float x, float y, float time)
	{
		if (target == null || SceneMng.GetInstance() == null)
			return;
		SceneMng.GetInstance().StartCoroutine(Shake(target.transform, x, y, time));
	}

	IEnumerator Shake(Transform target, float x, float y, float time)
	{
		Vector3 start = target.localPosition;
		for (float t = 0.0f; t < time && target != null; t += Time.deltaTime)
		{
			target.localPosition = start + new Vector3(xRandomF(2 * x) - x, xRandomF(2 * y) - y, 0.0f);
			yield return null;
		}
		if (target != null)
			target.localPosition = start;
	}

	/// <summary>
	/// Puts the scroll camera just above the top floor.
	/// </summary>
	public static void TopFloorCamMove(CamType type)
	{
		Floor top = Floor.GetTopFloor();
		if (top == null || SceneMng.GetInstance() == null)
			return;
		SceneMng.GetInstance().SetCameraPos(top.transform.localPosition.y + top.GetFloorHeight(), false);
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
