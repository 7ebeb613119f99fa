/*
 * Runs three startup checks as Unity coroutines against the game's web API: whether this build is
 * under store review, whether the client version is accepted, and either an Android TV status poll
 * or a first-launch browser page. Each check loops the same way. It sends a request and parses the
 * JSON reply. On any failure it shows the official-site dialog and tries again, so a check ends
 * only on a usable reply, a skip or a recorded timeout. The checks share the timeoutWebApi flag.
 * Once one check records a timeout, any check run after it skips its request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static GameDefine;

public partial class InitGameSystem : MonoBehaviour
{
	//---------------------------------------------------------------------
	// 審査中チェック
	//---------------------------------------------------------------------
	private IEnumerator checkUnderReview()
	{
		// Stays false unless the server sends a review flag, so skipped or timed-out runs leave
		// GameSystemBase.isUnderReview untouched.
		bool isUnderReview = false;

		// テスション確認
		bool ignoreStartupWebAPI = AvabelSetting.Instance.IgnoreStartupWebApiAllOnPlatform ||
		                           timeoutWebApi ||
		                           Application.platform != RuntimePlatform.IPhonePlayer;

		// Only iPhone players ask the server. Other platforms, the platform-wide skip setting or
		// an earlier timeout end the coroutine at once.
		if (ignoreStartupWebAPI)
		{
			yield break;
		}

		string serverVersion = null;

		while (true)
		{
			string wwwText = null, wwwError = null;
			string webApiRequestParam = null;
			// A 10-second wait applies when a timeout will be tolerated and skipped. Otherwise the
			// wait is 20 seconds, and any error leads to the dialog and another attempt.
			float timeoutSec = AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout ? 10.0f : 20.0f;

			// The callback only copies the reply text and error into locals, which are read once
			// the request task has finished and the coroutine resumes.
			yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
					{
						wwwText = text;
						wwwError = error;
					}, GameConstants.WebAPIHttpHost, "/info/osci",
				webApiRequestParam, this, 3, timeoutSec, true, false);

			if (wwwError != null && AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout)
			{
				// The flag is reassigned on every error here, so a non-timeout error sets it back
				// to false and falls through to the dialog.
				timeoutWebApi = (CommonUtilBase.HasTimeoutError(wwwError));
				if (timeoutWebApi)
				{
					yield break;
				}
			}

			if ( wwwText != null && wwwError == null )
			{
				JSONObject wwwJsonData = new JSONObject(wwwText);
				JSONObject bResult = wwwJsonData.GetField("b");
				JSONObject versionResult = wwwJsonData.GetField("version");

				// Both fields must be present. A reply missing either one is handled like a failed
				// request and goes to the dialog and retry.
				if (bResult != null && versionResult != null)
				{
					isUnderReview = bResult.b;
					serverVersion = versionResult.str;
					break;
				}
			}

			// WebAPI通信失敗
			yield return ShowOfficialSiteDialog( StringTable.SystemUI1, 21.ToString(), wwwError, true );
		}

		// 審査対象のバージョンと一致する場合のみ審査中とする
		isUnderReview &= serverVersion == GameSystemBase.appliVersion;
		// For example, b=true with a version equal to appliVersion sets the global flag. A
		// different version turns the local false, and the global keeps its earlier value.
		if (isUnderReview)
		{
			GameSystemBase.isUnderReview = isUnderReview;
		}
	}

	//---------------------------------------------------------------------
	// バーションチェック
	//---------------------------------------------------------------------
	private IEnumerator checkVersion(System.Action<bool> result)
	{
		bool isNormalVersion = false;

		// テスション確認
		bool ignoreStartupWebAPI = AvabelSetting.Instance.IgnoreStartupWebApiAllOnPlatform ||
		                           timeoutWebApi ||
		                           !isPubPlayer;

		// Without a request the callback receives false, the same value it gets after a timeout
		// break.
		if (ignoreStartupWebAPI)
		{
			// バージョンチェック
			result(isNormalVersion);
		}
		else
		{
			while (true)
			{
				string wwwText = null, wwwError = null;
				string webApiRequestParam = null;
				float timeoutSec = AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout ? 10.0f : 20.0f;

				yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
						{
							wwwText = text;
							wwwError = error;
						}, GameConstants.WebAPIHttpHost, "/gss-office/inibrand4", webApiRequestParam,
					this, 3, timeoutSec, true, false);

				if (wwwError != null && AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout)
				{
					timeoutWebApi = (CommonUtilBase.HasTimeoutError(wwwError));
					if (timeoutWebApi)
					{
						// Using break rather than yield break still reaches the result call below,
						// so the caller gets false in this case.
						break;
					}
				}

				if ( wwwText != null && wwwError == null )
				{
					// バージョンチェック
					JSONObject wwwJsonData = new JSONObject(wwwText);
					JSONObject bResult = wwwJsonData.GetField("b");

					if (bResult != null)
					{
						isNormalVersion = bResult.b;
						break;
					}
				}

				// WebAPI通信失敗
				yield return ShowOfficialSiteDialog( StringTable.SystemUI1, 23.ToString(), wwwError, true );
			}

			// バージョンチェック
			result(isNormalVersion);
		}
	}

	//---------------------------------------------------------------------
	// API終了チェック
	//---------------------------------------------------------------------
	private IEnumerator checkFirstOpenBrowser()
	{
		// テスション確認
		bool ignoreStartupWebAPI = AvabelSetting.Instance.IgnoreFirstOpenBrowserOnPlatform ||
		                           timeoutWebApi ||
		                           !isPubPlayer;

		if (ignoreStartupWebAPI)
		{
			yield break;
		}

		// Android TV polls a status endpoint, while other platforms ask whether to open a browser
		// page.
		if (GameSystemBase.IsAndroidTVPlatform())
		{
			while (true)
			{
				string wwwText = null, wwwError = null;
				string webApiRequestParam = null;
				float timeoutSec = AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout ? 10.0f : 20.0f;

				yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
						{
							wwwText = text;
							wwwError = error;
						}, GameConstants.WebAPIHttpHost, "/info/androidtv",
					webApiRequestParam, this, 3, timeoutSec, true, false);

				if (wwwError != null && AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout)
				{
					timeoutWebApi = (CommonUtilBase.HasTimeoutError(wwwError));
					if (timeoutWebApi)
					{
						yield break;
					}
				}

				if ( wwwText != null && wwwError == null )
				{
					JSONObject json = new JSONObject(wwwText);
					JSONObject statusResult = json.GetField("status");

					if (statusResult != null)
					{
						string statusOk = "ok";
						string statusNg = "ng";
						string recieveStatus = statusResult.str;

						// 指定の状態になるまで問い合わせを繰り返す
						if (recieveStatus == statusOk || recieveStatus == statusNg)
						{
							yield break;
						}
						// Any status other than ok or ng sends the request again at once, without
						// the dialog.
						continue;
					}
				}

				// WebAPI通信失敗
				yield return ShowOfficialSiteDialog( StringTable.SystemUI1, 26.ToString(), wwwError, true );
			}
		}
		else
		{
			while (true)
			{
				string wwwText = null, wwwError = null;
				string webApiRequestParam = null;
				float timeoutSec = AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout ? 10.0f : 20.0f;

				// リポジトリURL取得
				yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
						{
							wwwText = text;
							wwwError = error;
						}, GameConstants.WebAPIHttpHost, "/info/repositoryurl",
					webApiRequestParam, this, 3, timeoutSec, true, false);

				if (wwwError != null && AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout)
				{
					timeoutWebApi = (CommonUtilBase.HasTimeoutError(wwwError));
					if (timeoutWebApi)
					{
						yield break;
					}
				}

				// リポジトリURL取得 成功
				if ( wwwText != null && wwwError == null )
				{
					// JSON解析
					JSONObject json = new JSONObject(wwwText);
					JSONObject bResult = json.GetField("b");
					JSONObject ou = json.GetField( "OriginalUID" );

					// Both fields are required. When b is false, the coroutine still ends, without
					// opening anything.
					if (bResult != null && ou != null)
					{
						bool openBrowser = bResult.b;
						string originalUID = ou.str;

						// ブラウザで開く
						if (openBrowser)
						{
							// The UID is URL-escaped before it becomes the uid query value, so
							// characters such as & or spaces cannot split the query string.
							originalUID = WWW.EscapeURL(originalUID);
							CommonUtilBase.SpawnBrowser("https://" + GameConstants.WebAPIHttpHost + "/t4/app/?uid=" + originalUID);
						}
						yield break;
					}
				}

				// 失敗
				yield return ShowOfficialSiteDialog( StringTable.SystemUI1, 24.ToString(), wwwError, true );
			}
		}
	}
}
