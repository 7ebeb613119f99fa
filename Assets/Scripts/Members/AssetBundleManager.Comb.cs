using System.Collections;

public partial class AssetBundleManager
{
	/// <summary>
	/// Loads every path into the memory cache (one after another, as loadResourceTask does for one),
	/// so GetLoadedAsset can then hand each asset over at once. A path that fails is left out.
	/// </summary>
	public static IEnumerator CombCachesTask(string[] paths)
	{
		foreach (string path in paths)
		{
			yield return inst.loadResourceTask((error, asset) => { }, path, UnloadTiming.SceneLoad, false);
		}
	}

	/// <summary>
	/// The main asset of path as loadResourceTask finds it without loading: a copy in Resources
	/// first, then the memory cache; null when neither has it.
	/// </summary>
	public static UnityEngine.Object GetLoadedAsset(string path)
	{
		UnityEngine.Object asset = UnityEngine.Resources.Load(path);
		if (asset == null)
		{
			asset = inst.findInMemoryCache(path);
		}
		return asset;
	}
}
