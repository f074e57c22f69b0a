/*
 * Each property reads or writes its PlayerPrefs key on every access, with no cached copy; the
 * flags are stored as 1 or 0.
 */
using UnityEngine;

/// <summary>
/// The player's settings and records, kept in PlayerPrefs.
/// </summary>
public static class User
{
	public static bool IsSoundEnabled
	{
		// Sound and music count as on until their key is set, the tutorial flag as off; any stored
		// value other than 1 reads as false.
		get { return PlayerPrefs.GetInt("SoundEnabled", 1) == 1; }
		set { PlayerPrefs.SetInt("SoundEnabled", value ? 1 : 0); }
	}

	public static bool IsMusicEnabled
	{
		get { return PlayerPrefs.GetInt("MusicEnabled", 1) == 1; }
		set { PlayerPrefs.SetInt("MusicEnabled", value ? 1 : 0); }
	}

	public static bool IsTutorialPlayed
	{
		get { return PlayerPrefs.GetInt("TutorialPlayed", 0) == 1; }
		set { PlayerPrefs.SetInt("TutorialPlayed", value ? 1 : 0); }
	}

	public static int Best
	{
		get { return PlayerPrefs.GetInt("Best", 0); }
		set { PlayerPrefs.SetInt("Best", value); }
	}

	public static int PlayCount
	{
		get { return PlayerPrefs.GetInt("PlayCount", 0); }
		set { PlayerPrefs.SetInt("PlayCount", value); }
	}
}
