/*
 * Extension methods that choose and load one asset from an AssetBundle. The generic version tries
 * every asset name in order and returns the first that loads as T. The other two take the first
 * name ending in ".prefab" and load it, either at once or in a coroutine that reports the result
 * through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleExtension
{
	public static T GetMainAsset<T>(this AssetBundle assetBundle) where T : UnityEngine.Object
	{
		T asset = null;
		string[] allAssetNames = assetBundle.GetAllAssetNames();
		string assetName = null;
		for (int i = 0; i < allAssetNames.Length; i++)
		{
			assetName = allAssetNames[i];
			if (assetName != null)
			{
				// LoadAsset<T> gives null for assets of another type, so the loop keeps trying
				// names; the result is null when nothing matches.
				asset = assetBundle.LoadAsset<T>(assetName);
				if (asset != null)
				{
					break;
				}
			}
		}
		return asset;
	}

	public static UnityEngine.Object GetMainAsset(this AssetBundle assetBundle)
	{
		string[] allAssetNames = assetBundle.GetAllAssetNames();
		string prefabName = Array.Find(allAssetNames, delegate(string item)
		{
			return item.EndsWith(".prefab");
		});
		if (string.IsNullOrEmpty(prefabName))
		{
			return null;
		}
		return assetBundle.LoadAsset(prefabName);
	}

	public static IEnumerator GetMainAssetAsync(this AssetBundle assetBundle, string assetName, Action<UnityEngine.Object> dest)
	{
		string[] allAssetNames = assetBundle.GetAllAssetNames();
		string prefabName = Array.Find(allAssetNames, delegate(string item)
		{
			return item.EndsWith(".prefab");
		});
		if (string.IsNullOrEmpty(prefabName))
		{
			if (dest != null)
			{
				dest(null);
			}
			yield break;
		}
		AssetBundleRequest request = assetBundle.LoadAssetAsync(prefabName, typeof(UnityEngine.Object));
		request.priority = 0;
		yield return request;
		UnityEngine.Object asset = request.asset;
		// If the async load yields null, the bundle's mainAsset is used instead; when no prefab
		// name exists, dest receives null.
		if (asset == null)
		{
			asset = assetBundle.mainAsset;
		}
		if (dest != null)
		{
			dest(asset);
		}
	}
}
