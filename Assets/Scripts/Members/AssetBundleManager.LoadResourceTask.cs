using System;
using System.Collections;

public partial class AssetBundleManager
{
	/// <summary>The load of LoadResourceStart as a routine of the caller's own (it unloads with the scene).</summary>
	public static IEnumerator LoadResourceTask(Action<string, UnityEngine.Object> dst, string assetPath)
	{
		return inst.loadResourceTask(dst, assetPath, UnloadTiming.SceneLoad, false);
	}

	/// <summary>
	/// Loads the asset at path as a T: dst gets no error and the asset, or an error text and null
	/// when there is no such asset of that type.
	/// </summary>
	public IEnumerator getAssetAsync<T>(string path, Action<string, UnityEngine.Object> dst, bool do_progress) where T : UnityEngine.Object
	{
		return loadResourceTask((loadedPath, asset) =>
		{
			T typed = asset as T;
			dst(typed != null ? null : "no asset " + loadedPath, typed);
		}, path, UnloadTiming.SceneLoad, do_progress);
	}
}
