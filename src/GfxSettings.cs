using UnityEngine;

/// <summary>
/// Screen size for GUI layout; GUI units are screen pixels.
/// </summary>
public class GfxSettings
{
	private static GfxSettings instance;

	public static GfxSettings Instance()
	{
		if (instance == null)
			instance = new GfxSettings();

		return instance;
	}

	public float GetScreenWidth()
	{
		return Screen.width;
	}

	public float GetScreenHeight()
	{
		return Screen.height;
	}
}
