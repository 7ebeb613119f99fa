/*
 * Startup coroutines fetch resources from the resource server: two zip archives are downloaded,
 * unpacked one entry per frame and reported as progress; a revision string is read from a text
 * file; and a web API is polled until it reports a connection. Each download loops until it
 * succeeds, showing the official-site dialog with a numeric InitErrorCode after every failure.
 * StartWebAPI skips itself once the shared timeoutWebApi flag is set, so later calls return at
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public partial class InitGameSystem : MonoBehaviour {

	/// <summary>
	/// The numeric values, not the names, are what the error dialogs display, so renumbering
	/// changes the codes users see.
	/// </summary>
	public enum InitErrorCode {
		registerUUID                   = 20    ,
		reviewInformation              = 21    ,
		registerReviewUser             = 22    ,
		gameMaintenance                = 23    ,
		openBrowser                    = 24    ,
		displayTitle                   = 25    ,
		androidTvUserReg               = 26    , // Android TV再インストール対応
		loadAvabelSetting              = 30    ,
		loadXlsDatRevisionInfo         = 31    ,
		loadMultilingual               = 32    ,
		loadDatZip                     = 33    ,
		loadSysmotionStandby           = 34    ,
		loadSystemEffect               = 35    ,
		loadSpriteAtlas                = 36    ,
		loadTitleAnim                  = 37    ,
		initAssetBundleManager         = 40    ,
		loadRevisionInfo               = 41    ,
		loadCommonAssetBundle          = 42    ,
		loadRevisionInfoFromZip        = 43    ,
		readRevisionInfoFromText       = 44    ,
		loadSysmotion                  = 50    ,
		avabelSettingDefErr            = 60    ,
	}

	// A failed or empty download shows the error dialog and is requested again, as in
	// LoadXlsDatRevisionInfo.
	IEnumerator LoadZipData( string zipPath, InitErrorCode errorCode, System.Action<byte[]> dst ) {
		while (true) {
			string wwwError = null;
			byte[] data = null;
			// Yielding the started Coroutine waits for the whole request, so wwwError and data are
			// set by the callback before the check below.
			var loadWWWTask = StartCoroutine( WWWUtil.LoadWWW(
				( error, bytes ) => { wwwError = error; data = bytes; },
				zipPath,
				null,
				new Dictionary<string, string>(){{ "cache-control", "no-cache" }}) );
			yield return loadWWWTask;
			// An empty byte array counts as a failure just like an error string.
			if (wwwError == null && data != null && data.Length > 0) {
				dst( data );
				yield break;
			}
			yield return ShowOfficialSiteDialog(StringTable.SystemUI12, ((int)errorCode).ToString(), wwwError, true);
		}
	}

	IEnumerator LoadMultilingualTask() {
		string zipPath = GameConstants.GetSystemWWWPath ( ServerInfo.currentServerInfo.ResourceServerDataUrl + GameConstants.MultilingualResourcesPath ) + StringTable.GetLanguageZipName ();
		byte[] data = null;
		// LoadZipData returns only after calling the callback with non-empty bytes, so data is
		// never null here.
		yield return LoadZipData( zipPath, InitErrorCode.loadMultilingual, ( bytes ) => { data = bytes; } );
		MemoryStream stream = new MemoryStream( data );
		ZipFile zipFile = new ZipFile( stream );
		int zipFileMax = (int)zipFile.Count;
		int zipFileCnt = 1;
		try {
			using ( ZipEndUnpacker unpacker = ZipEndUnpacker.Create( zipFile ) ) {
				while ( unpacker.MoveNext() ) {
					++zipFileCnt;
					if ( zipFileCnt / (float)zipFileMax % 0.01f == 0 ) {
						// The finished share of entries is scaled to this task's slice of overall
						// progress, e.g. 50 of 100 entries with multilingual_task_num 10 gives 5.
						multilingual_task_count = (zipFileCnt / (float)zipFileMax) * multilingual_task_num;
						updateProgress();
					}
					// Yielding once per entry spreads the unpacking over frames.
					yield return null;
				}
			}
		} finally {
			// The zip and its stream are released even if unpacking throws.
			if ( zipFile != null ) zipFile.Close();
			if ( stream != null ) stream.Dispose();
		}

		// Runs only after the whole archive is unpacked.
		LocalSave.Instance.SetPreviousUsedLanguageType();
		SoundMng.Instance.overWritePlayerVolume();
	}

	IEnumerator LoadDatZipTask() {
		string zipPath = GameConstants.GetSystemWWWPath ( ServerInfo.currentServerInfo.ResourceServerDataUrl + GameConstants.DatResourcesPath) + GameConstants.GetDatZipName();
		byte[] data = null;
		yield return LoadZipData( zipPath, InitErrorCode.loadDatZip, ( bytes ) => { data = bytes; } );
		MemoryStream stream = new MemoryStream( data );
		ZipFile zipFile = new ZipFile( stream );
		int zipFileMax = (int)zipFile.Count;
		int zipFileCnt = 1;
		try {
			using ( ZipEndUnpacker unpacker = ZipEndUnpacker.Create( zipFile ) ) {
				while ( unpacker.MoveNext() ) {
					++zipFileCnt;
					if ( zipFileCnt / (float)zipFileMax  % 0.01f == 0 ) {
						// Same scaling as the multilingual task, using the dat task's slice.
						sys_dat_task_count = (zipFileCnt / (float)zipFileMax) * sys_dat_task_num;
						updateProgress();
					}
					yield return null;
				}
			}
		} finally {
			if ( zipFile != null ) zipFile.Close();
			if ( stream != null ) stream.Dispose();
		}
	}

	IEnumerator LoadXlsDatRevisionInfo()
	{
		// Unlike the zip paths, this URL is not passed through GetSystemWWWPath.
		string url = ServerInfo.currentServerInfo.ResourceServerDataUrl + GameConstants.DatResourcesPath + GameConstants.sysdatVersionFileName;

		while (true) {
			string wwwError = null;
			string wwwText = null;
			yield return WWWUtil.LoadWWW(
				(error, text) => {
					wwwError = error;
					wwwText = text;
				},
				url, null, new Dictionary<string, string>(){{ "cache-control", "no-cache" }}, 30f, 6 );
			if (wwwError == null && !string.IsNullOrEmpty(wwwText)) {
				using (var stringReader = new StringReader(wwwText)) {
					// Only the first line is used, trimmed, e.g. " abc \nxyz" stores "abc"; the
					// text is non-empty, so line is not null.
					var line = stringReader.ReadLine();
					GlobalResources.XlsDatDateInfo = line.Trim();
				}
				yield break;
			}
			yield return ShowOfficialSiteDialog(StringTable.SystemUI12, ((int)InitErrorCode.loadXlsDatRevisionInfo).ToString(), wwwError, true);
		}
	}

	IEnumerator StartWebAPI(string webApiRequestParam){
		if (AvabelSetting.Instance.IgnoreStartupWebApiAllOnPlatform) {
			yield break;
		}
		// Once one call has hit a timeout, every later call skips the request.
		if (timeoutWebApi) {
			yield break;
		}
		if (!isPubPlayer) {
			yield break;
		}
		bool isConnect = false;
		while (!isConnect) {
			string wwwText = null;
			string wwwError = null;
			// The timeout is 10 seconds when timeouts may be ignored, otherwise 20.
			float timeout = AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout ? 10f : 20f;
			yield return WWWUtil.WebAPIRequestTask(
				(text, error, status) => {
					wwwText = text;
					wwwError = error;
				},
				GameConstants.WebAPIHttpHost, "/", webApiRequestParam, this, 3, timeout, true, false);

			// Only a timeout error with the ignore setting ends the task; any other error falls
			// through to the dialog and a retry.
			if (wwwError != null && AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout) {
				timeoutWebApi = CommonUtilBase.HasTimeoutError(wwwError);
				if (timeoutWebApi) {
					yield break;
				}
			}

			bool failed = wwwText == null || wwwError != null;
			JSONObject data = null;
			if (!failed) {
				// The response must carry a "data" field; a missing field is treated like a failed
				// request.
				data = new JSONObject(wwwText).GetField("data");
				failed = data == null;
			}
			if (failed) {
				yield return ShowOfficialSiteDialog(StringTable.SystemUI1, ((int)InitErrorCode.displayTitle).ToString(), wwwError, true);
				continue;
			}

			// A false flag opens the web view with the same parameters and waits for it to close,
			// then the loop requests again.
			isConnect = data.b;
			if (!isConnect) {
				var url = "https://" + GameConstants.WebAPIHttpHost + "/";
				var webView = WebViewShopWindow.CreateAndOpenWebView(url, webApiRequestParam, -500f);
				while (webView.IsOpenWebView) {
					yield return null;
				}
			}
		}
	}
}
