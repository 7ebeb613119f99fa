using System.Collections;
using UnityEngine;

public partial class DownloadAssetBundle : MonoBehaviour
{
	/// <summary>
	/// The background download at start-up. Packs are fetched when a scene asks for them
	/// (AssetBundleManager, ResourceDownload), so nothing is queued ahead: the login and the
	/// system motions count as ready once the asset bundle manager is.
	/// </summary>
	private IEnumerator StartDownloadAssetBundle()
	{
		while (AssetBundleManager.inst == null)
		{
			yield return null;
		}
		IsDoneLoadSysmotion = true;
		currentProgressForLogin = 100;
		isDoneForLogin = true;
		isDoneForAll = true;
	}
}
