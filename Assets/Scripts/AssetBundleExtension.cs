using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleExtension
{
	/// <summary>
	/// Returns the first asset, in the order the bundle lists names, that loads as T, or null if
	/// none does.
	/// </summary>
	public static T GetMainAsset<T>(this AssetBundle assetBundle) where T : UnityEngine.Object
	{
		T val = (T)null;
		string[] allAssetNames = assetBundle.GetAllAssetNames();
		string text = null;
		for (int i = 0; i < allAssetNames.Length; i++)
		{
			text = allAssetNames[i];
			if (text != null)
			{
				val = assetBundle.LoadAsset<T>(text);
				if (val != null)
				{
					break;
				}
			}
		}
		return val;
	}

	public static UnityEngine.Object GetMainAsset(this AssetBundle assetBundle)
	{
		string[] allAssetNames = assetBundle.GetAllAssetNames();
		// Only the first name ending in ".prefab" is used; a bundle without one gives null.
		string text = Array.Find(allAssetNames, delegate(string item)
		{
			return item.EndsWith(".prefab");
		});
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		return assetBundle.LoadAsset(text);
	}

	public static IEnumerator GetMainAssetAsync(this AssetBundle assetBundle, string assetName, Action<UnityEngine.Object> dest)
	{
		string[] array = assetBundle.GetAllAssetNames();
		string text = Array.Find(array, delegate(string item)
		{
			return item.EndsWith(".prefab");
		});
		if (string.IsNullOrEmpty(text))
		{
			// The callback still runs with null, so callers are not left waiting.
			if (dest != null)
			{
				dest(null);
			}
			yield break;
		}
		AssetBundleRequest request = assetBundle.LoadAssetAsync(text, typeof(UnityEngine.Object));
		request.priority = 0;
		yield return request;
		UnityEngine.Object arg = request.asset;
		// An empty async result falls back to the bundle's mainAsset.
		if (arg == null)
		{
			arg = assetBundle.mainAsset;
		}
		if (dest != null)
		{
			dest(arg);
		}
	}
}
