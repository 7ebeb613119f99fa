using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asset half of the start-up, begun once GameSystem exists (its SceneManager holds the effect
/// manager) and run beside the terms: the asset bundle manager first (every later step loads through
/// it), then in the order of InitErrorCode the standby motions, system effects, sprite atlases, title
/// animation and the other system motions. Its end is the end of the init: GameSystemBase.isInitFinished,
/// which wait_for_init_scene waits for.
/// </summary>
public partial class InitGameSystem
{
	private IEnumerator LoadSystemAssets()
	{
		// The manager's own dialogs carry the revision list and common bundle codes (41-44).
		yield return RetryStep(InitErrorCode.initAssetBundleManager, dst => CommonApi.InitAssetBundleManagerStart(dst, ServerInfo.currentServerInfo.ResourceServerDataUrl));
		SubtaskCountUp();
		yield return RetryStep(InitErrorCode.loadSysmotionStandby, dst => LoadSysmotionFiles(true, dst));
		SubtaskCountUp();
		yield return RetryStep(InitErrorCode.loadSystemEffect, dst => EffectManager.LoadSystemEffectStart(dst));
		// The other system effects load behind the next steps; their count is the boot bar's share.
		string effectError = null;
		Coroutine effects = EffectManager.BackgroundLoadSystemEffectStart(e => effectError = e ?? effectError, (max, count) =>
		{
			GameSystemBase.totalProgress = max;
			GameSystemBase.currentProgress = count;
		});
		SubtaskCountUp();
		yield return RetryStep(InitErrorCode.loadSpriteAtlas, dst =>
		{
			// The loader removes itself once it has reported.
			AtlasResourcesLoader loader = ((GameObject)Instantiate(Resources.Load<GameObject>("AtlasResourcesLoader"))).GetComponent<AtlasResourcesLoader>();
			return loader.StartCoroutine(loader.LoadSpriteAtlasTask(dst));
		});
		SubtaskCountUp();
		yield return RetryStep(InitErrorCode.loadTitleAnim, dst => AssetBundleManager.inst.downloadResourceTask(dst, TitleWindowExec.TITLE_ANIM_PATH));
		SubtaskCountUp();
		yield return effects;
		if (effectError != null)
		{
			// A failed effect keeps its empty slot, so loading again would not fetch it: the dialog only tells.
			yield return ShowOfficialSiteDialog(StringTable.SystemUI12, ((int)InitErrorCode.loadSystemEffect).ToString(), effectError, false);
		}
		yield return RetryStep(InitErrorCode.loadSysmotion, dst => LoadSysmotionFiles(false, dst));
		SubtaskCountUp();
		updateProgress();

		GameSystemBase.isInitFinished = true;
	}

	/// <summary>
	/// Runs a step until it reports no error to its dst; after each failure the official-site dialog
	/// shows the step's InitErrorCode, as LoadXlsDatRevisionInfo does.
	/// </summary>
	private IEnumerator RetryStep(InitErrorCode code, Func<Action<string>, object> step)
	{
		while (true)
		{
			string error = null;
			yield return step(e => error = e);
			if (error == null)
			{
				yield break;
			}
			yield return ShowOfficialSiteDialog(StringTable.SystemUI12, ((int)code).ToString(), error, true);
		}
	}

	/// <summary>
	/// The clips of the system motions, the standby ones (motion_type standby, standbyW) or the others;
	/// dst gets the path whose download failed, if any. The others fill the motion share of the boot bar.
	/// </summary>
	private IEnumerator LoadSysmotionFiles(bool standby, Action<string> dst)
	{
		List<string> files = new List<string>();
		SysmotionData data = GlobalResources.GLOBAL_RESOURCES.sysMotionData;
		if (data != null)
		{
			foreach (SysmotionElement row in data.elements)
			{
				if ((row.motion_type ?? string.Empty).StartsWith("standby") == standby)
				{
					files.Add(row.motion_name);
				}
			}
		}
		GlobalResourceLoader.pathDownloadFailure = null;
		yield return GlobalResourceLoader.LoadSysmotions(files.ToArray(), p =>
		{
			if (!standby)
			{
				sys_motion_task_count = p * sys_motion_task_num;
				updateProgress();
			}
		}, true);
		dst(GlobalResourceLoader.pathDownloadFailure);
	}
}
