/*
 * Compares the installed app's dotted version against the platform's advertised client version
 * and, when the installed one is older, blocks startup until the user updates. The coroutine
 * parses both strings and may show a debug dialog listing both versions. It then returns early in
 * development builds or when the client is current. Otherwise it waits for AllowShowDialog and
 * takes one of two paths: it downloads an APK, showing progress on the logo scene's loading bar,
 * or it opens an update page. Both paths end by quitting the application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InitGameSystem : MonoBehaviour {
	public IEnumerator initGameSystemProc () {
		string[] vers = GameSystemBase.appliVersion.Split ('.');
		// Parsing stops at the first failure and leaves the rest at int.MinValue. For example,
		// "1.x.3" leaves minor and revision at MinValue, so the client compares as older.
		int curmajr = int.MinValue, curminr = int.MinValue, currevs = int.MinValue, curpts = int.MinValue;
		try {
			curmajr	= int.Parse (vers [0]);
			curminr	= int.Parse (vers [1]);
			currevs	= int.Parse (vers [2]);
			// The optional fourth part only appears in the debug log and is never compared.
			if (vers.Length >= 4) {
				curpts	= int.Parse (vers [3]);
			}
		}
		catch (Exception e) {
		}
		// Server parts default to int.MaxValue, so an unparsable server string also forces the
		// update path.
		int srvmajr = int.MaxValue, srvminr = int.MaxValue, srvrevs = int.MaxValue;
		string[] svrvers = AvabelSetting.Instance.NewClientVersionOnPlatform.Split ('.');
		try {
			srvmajr	= int.Parse (svrvers [0]);
			srvminr	= int.Parse (svrvers [1]);
			srvrevs	= int.Parse (svrvers [2]);
		}
		catch (Exception e) {
		}

		string log = null;
		if (GameSystemBase.EnableDebugLog && this != null) {
			// Polls once per frame until dialogs are allowed; the null check ends the wait if the
			// component is destroyed.
			while (this != null && !this.AllowShowDialog) {
				yield return null;
			}

			//	ログの作成
			string curVersion = curmajr + Module.gwo<string> (847470744u) + curminr + Module.gwl<string> (935324828u) + currevs;
			if (vers.Length >= 4) {
				curVersion = curVersion + Module.gwm<string> (3436212226u) + curpts;
			}
			log = Module.gwm<string> (1430942989u) + curVersion
				+ Module.gwl<string> (672612055u) + srvmajr
				+ Module.gwp<string> (2463113797u) + srvminr
				+ Module.gwn<string> (409358898u) + srvrevs
				+ Module.gwp<string> (2324692016u) + Application.unityVersion
				+ Module.gwo<string> (106766709u) + PluginUtil.GetAppliName ();

			//	システムダイアログ表示用パネルの取得
			GameObject systemUIObject = GameObject.Find (Module.gwl<string> (2852783885u));
			UIRoot sysErrUiRoot = systemUIObject.GetComponent<UIRoot> ();
			if (!GameSystemBase.GoogleSpecialFlag) {
				yield return sysErrUiRoot.StartCoroutine (CommonApiBase.MessageBoxTask (delegate {
				}, Module.gwn<string> (2522914725u), log, true, systemUIObject));
			}
		}

		// Development builds skip temporary-file cleanup and the whole version check.
		if (GameSystemBase.DevelopFlag || GameSystemBase.isDevelopServer) {
			yield break;
		}

		InstallApk.clearTemporaryFile ();	//	ダウンロードした一時ファイルの削除

		// The comparison is ordered by major, then minor, then revision, and an equal revision
		// counts as current. For example, client 1.3.0 against server 1.2.9 is current, while
		// client 1.2.5 against server 1.2.6 is not.
		bool isLatest = false;
		if (curmajr > srvmajr) {
			isLatest = true;
		}
		else if (curmajr == srvmajr) {
			if (curminr > srvminr) {
				isLatest = true;
			}
			else if (curminr == srvminr) {
				if (currevs >= srvrevs) {
					isLatest = true;
				}
			}
		}
		if (isLatest) {
			yield break;
		}

		while (this != null && !this.AllowShowDialog) {
			yield return null;
		}

		if ((GameSystemBase.IsOnesCompanyPlatform || GameSystemBase.isNorvelinPlatformApp) && AvabelSetting.Instance.ApkUrlOnPlatform != null) {
			//	アプリバージョンアップ用APKが作成された場合の通知ダイアログ
			GameObject apkErrObject = GameObject.Find (Module.gwl<string> (2852783885u));
			UIRoot apkErrUiRoot = apkErrObject.GetComponent<UIRoot> ();
			string apkMessagge = StringTable.SystemUI25;
			if (GameSystemBase.EnableDebugLog && log != null) {
				apkMessagge = apkMessagge + Module.gwo<string> (1283031023u) + log;
			}
			yield return apkErrUiRoot.StartCoroutine (CommonApiBase.MessageBoxTask (delegate {
			}, string.Empty, apkMessagge, true, apkErrObject));

			GameObject apkUpdateObject = new GameObject (Module.gwm<string> (4250007907u));
			InstallApk apkUpdateComponent = apkUpdateObject.AddComponent<InstallApk> ();
			IEnumerator versionupApkRequestCom = apkUpdateComponent.startVersionUp (AvabelSetting.Instance.ApkUrlOnPlatform);
			// Steps the install coroutine by hand instead of yielding it, so each yielded value
			// can be unboxed as a float progress ratio for the loading bar.
			while (versionupApkRequestCom.MoveNext ()) {
				if (GameLogoScene.inst != null) {
					float ratio = (float)versionupApkRequestCom.Current;	//	アプリアップデートの処理進捗率
					GameLogoScene.inst.m_LoadingCom.SetProgress (ratio);
				}
				yield return null;
			}

			apkMessagge = StringTable.SystemUI37;
			yield return apkErrUiRoot.StartCoroutine (CommonApiBase.MessageBoxTask (delegate {
			}, string.Empty, apkMessagge, true, apkErrObject));
			// After the install finishes and a second dialog closes, opens the market page and
			// exits.
			CommonUtilBase.SpawnBrowser (AvabelSetting.Instance.MarketUrlOnPlatform);
			Application.Quit ();
		}
		else {
			//	更新アプリケーションがある場合に更新してもらう
			GameObject sysMsgObject = GameObject.Find (Module.gwl<string> (2852783885u));
			UIRoot sysMsgUiRoot = sysMsgObject.GetComponent<UIRoot> ();
			string sysMessage = StringTable.SystemUI24;
			if (GameSystemBase.EnableDebugLog && log != null) {
				sysMessage = sysMessage + Module.gwl<string> (2839202155u) + log;
			}
			yield return sysMsgUiRoot.StartCoroutine (CommonApiBase.MessageBoxTask (delegate {
			}, string.Empty, sysMessage, true, sysMsgObject));
			CommonUtilBase.SpawnBrowser (AvabelSetting.Instance.VersionupUrlOnPlatform);
			Application.Quit ();
		}
	}
}
