using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>The start-up routines that fetch and load the language and master data.</summary>
public partial class InitGameSystem
{
	/// <summary>Downloads and unpacks the language zip, then reads the string table and wording.</summary>
	private sealed class LoadMultiLanguageRoutine : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal InitGameSystem owner;
		private IEnumerator body;
		private object current;

		public object Current
		{
			get { return current; }
		}

		public bool MoveNext()
		{
			if (body == null)
			{
				body = owner.LoadMultiLanguageBody();
			}
			bool more = body.MoveNext();
			current = more ? body.Current : null;
			return more;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Downloads and unpacks the data zip, loads the system tables from it (GlobalResourceLoader.
	/// LoadSystemData) and then the tables the player carries (LoadResourceTables).
	/// </summary>
	private sealed class LoadSystemDataRoutine : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal InitGameSystem owner;
		private IEnumerator body;
		private object current;

		public object Current
		{
			get { return current; }
		}

		public bool MoveNext()
		{
			if (body == null)
			{
				body = owner.LoadSystemDataBody();
			}
			bool more = body.MoveNext();
			current = more ? body.Current : null;
			return more;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
		}
	}

	private IEnumerator LoadMultiLanguageBody()
	{
		yield return StartCoroutine(LoadMultilingualTask());
		yield return StartCoroutine(GlobalResourceLoader.LoadMultilingualData(null, null, this, p => { }));
	}

	private IEnumerator LoadSystemDataBody()
	{
		yield return StartCoroutine(LoadDatZipTask());
		GlobalResources globalResources = GlobalResources.GLOBAL_RESOURCES;
		globalResources.this_ = AssetBundleManager.inst;
		yield return StartCoroutine(GlobalResourceLoader.LoadSystemData(null, null, p =>
		{
			sys_dat_task_count = p * sys_dat_task_num;
			updateProgress();
		}));
		GlobalResourceLoader.LoadResourceTables(globalResources, p => { });
	}
}
