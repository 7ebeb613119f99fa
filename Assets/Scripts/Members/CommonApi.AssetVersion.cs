using UnityEngine;

public partial class CommonApi
{
	const string ASSET_VERSION_KEY = "AssetVersion/";

	/// <summary>The version of resourcePath saved in storage by WriteCacheInStorage, -1 when none was saved.</summary>
	public static int GetAssetVersion(string resourcePath)
	{
		return PlayerPrefs.GetInt(ASSET_VERSION_KEY + resourcePath, -1);
	}

	/// <summary>Records the version of resourcePath just saved in storage.</summary>
	public static void WriteAssetVersion(string resourcePath, int version)
	{
		PlayerPrefs.SetInt(ASSET_VERSION_KEY + resourcePath, version);
		PlayerPrefs.Save();
	}
}
