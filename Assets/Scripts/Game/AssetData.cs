using System.IO;
using UnityEngine;

/// <summary>Assets kept as files on the device (caches written by the game).</summary>
public static class AssetData
{
	/// <summary>
	/// Loads the file at path as an asset of type T; null when there is no such file. Only text
	/// assets are kept as files.
	/// </summary>
	public static T LoadGroup<T>(string path) where T : Object
	{
		if (typeof(T) != typeof(TextAsset) || !File.Exists(path))
		{
			return null;
		}
		return new TextAsset(File.ReadAllText(path)) as T;
	}
}
