using UnityEngine;

/// <summary>
/// Thin access to the stored settings (PlayerPrefs) used by the menu and option flags; a flag is an
/// int that is 1 when on.
/// </summary>
public static class PlayerPrefsUtil
{
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}
}
