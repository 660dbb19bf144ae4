using UnityEngine;

/// <summary>
/// Render resolution. Once the player is past the first tutorial step, screens taller than
/// MAX_HEIGHT are rendered at MAX_HEIGHT (same aspect) to spare the device.
/// </summary>
public class CResolution
{
	public const int MAX_HEIGHT = 720;

	private static CResolution instance;
	public static CResolution GetInstance()
	{
		if (instance == null)
			instance = new CResolution();
		return instance;
	}

	public int Width
	{
		get { return Screen.width; }
	}

	public int Height
	{
		get { return Screen.height; }
	}

	public void UpdateResolution()
	{
		int height = Screen.height;
		if (height <= MAX_HEIGHT)
			return;
		int width = Screen.width * MAX_HEIGHT / height;
		Screen.SetResolution(width, MAX_HEIGHT, true);
	}
}
