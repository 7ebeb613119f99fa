using System;
using System.Collections;
using UnityEngine;

public partial class AssetBundleManager
{
	/// <summary>Times a failed load is tried again before its error reaches the callback.</summary>
	private const int LOAD_RETRY_COUNT = 3;

	/// <summary>A bundle held in the memory cache, as getBundle hands it out.</summary>
	public class loadedBundle
	{
		public AssetBundle bundle;

		public loadedBundle(AssetBundle bundle)
		{
			this.bundle = bundle;
		}
	}

	/// <summary>The cached bundle of path (a loadedBundle), or null when it is not in the memory cache.</summary>
	public object getBundle(string path)
	{
		AssetBundle bundle = MemoryCacheFind(path);
		return (bundle != null) ? new loadedBundle(bundle) : null;
	}

	public bool IsContainsResourceCache(string path)
	{
		return MemoryCacheIsCachedFromPath(path);
	}

	/// <summary>
	/// Starts loading path at once as a coroutine of parent (this manager when none is given); like any
	/// coroutine it runs to its first wait before this returns, so a resource found without waiting
	/// has reached dst by then. The returned routine waits for the load to end. A failed load is tried
	/// again LOAD_RETRY_COUNT times unless enableErrorCallWithoutRetry, which hands the error on at once.
	/// </summary>
	public IEnumerator loadResourceTask(Action<string, UnityEngine.Object> dst, string path, MonoBehaviour parent = null, LOAD_PRIORITY loadTiming = LOAD_PRIORITY.NORMAL, bool enableErrorCallWithoutRetry = false)
	{
		bool done = false;
		MonoBehaviour runner = (parent != null) ? parent : this;
		runner.StartCoroutine(loadWithRetryTask((err, obj) =>
		{
			done = true;
			dst(err, obj);
		}, path, loadTiming, enableErrorCallWithoutRetry ? 0 : LOAD_RETRY_COUNT));
		return waitUntilDone(() => done);
	}

	/// <summary>
	/// Runs the load that load builds for path under parent. A LOW load starts only once no foreground
	/// load is running.
	/// </summary>
	public IEnumerator loadResourceTask(Func<string, MonoBehaviour, IEnumerator> load, string path, MonoBehaviour parent = null, LOAD_PRIORITY loadTiming = LOAD_PRIORITY.NORMAL)
	{
		if (loadTiming == LOAD_PRIORITY.LOW)
		{
			while (fgCurWWWS.Count > 0)
			{
				yield return null;
			}
		}
		yield return load(path, (parent != null) ? parent : this);
	}

	private IEnumerator loadWithRetryTask(Action<string, UnityEngine.Object> dst, string path, LOAD_PRIORITY loadTiming, int retry)
	{
		string err = null;
		UnityEngine.Object obj = null;
		for (int i = 0; i <= retry; i++)
		{
			yield return loadResourceTask((e, o) =>
			{
				err = e;
				obj = o;
			}, path, UnloadTiming.SceneLoad, false, loadTiming);
			if (err == null)
			{
				break;
			}
		}
		dst(err, obj);
	}

	private static IEnumerator waitUntilDone(Func<bool> done)
	{
		while (!done())
		{
			yield return null;
		}
	}
}
