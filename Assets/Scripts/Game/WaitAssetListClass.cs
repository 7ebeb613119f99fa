using System.Collections;

/// <summary>Waits on the asset downloads that are under way.</summary>
public static class WaitAssetListClass
{
	/// <summary>Runs until the asset bundle manager has no download left (at once when there is no manager).</summary>
	public static IEnumerator DownloadAssetWaitAll()
	{
		while (AssetBundleManager.inst != null && AssetBundleManager.inst.countOfLoading() > 0)
		{
			yield return null;
		}
	}
}
