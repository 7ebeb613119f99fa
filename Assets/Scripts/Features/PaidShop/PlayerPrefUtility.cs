using UnityEngine;

/// <summary>Values of the shop kept in PlayerPrefs, by key.</summary>
public static class PlayerPrefUtility
{
	public enum Key
	{
		/// <summary>Data hash path the gacha pictures were last checked with.</summary>
		IMAGE_UPDATE_BEFORE_OPEN_STR,
		/// <summary>Revision of the gacha pictures last received.</summary>
		LAST_GACHA_REVISION,
	}

	public static string GetString(Key key, string defaultValue)
	{
		return PlayerPrefs.GetString(key.ToString(), defaultValue);
	}

	public static void SetString(Key key, string value)
	{
		PlayerPrefs.SetString(key.ToString(), value);
		PlayerPrefs.Save();
	}
}
