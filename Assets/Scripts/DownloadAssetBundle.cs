/*
 * Tracks asset bundle download state for other components through read-only properties. Awake sets
 * the first-login flag before Start runs the download coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class DownloadAssetBundle : MonoBehaviour
{
	private LoadingLabel loadingLabel;

	private string pathDownloadFailed;

	private bool isFirstLoginLoad;

	private int currentProgressForLogin;

	private bool isDoneForLogin;

	private bool isDoneForAll;

	public string PathDownloadFailed
	{
		get
		{
			return this.pathDownloadFailed;
		}
	}

	public bool IsDoneLoadSysmotion { get; private set; }

	public bool IsFirstLoginLoad
	{
		get
		{
			return this.isFirstLoginLoad;
		}
	}

	public int CurrentProgressForLogin
	{
		get
		{
			return this.currentProgressForLogin;
		}
	}

	public bool IsDoneForLogin
	{
		get
		{
			return this.isDoneForLogin;
		}
	}

	public bool IsDoneForAll
	{
		get
		{
			return this.isDoneForAll;
		}
	}

	private void Awake()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a stored 0 or no stored value both
		// count as a first-login load.
		this.isFirstLoginLoad = (PlayerPrefs.GetInt(Module.gwl<string>(609394951u)) == 0);
	}

	private IEnumerator Start()
	{
		// Unity runs Start as a coroutine, and yielding the nested routine waits until it
		// finishes.
		yield return this.StartDownloadAssetBundle();
		yield break;
	}
}
