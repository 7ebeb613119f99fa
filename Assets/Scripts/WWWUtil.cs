/*
 * Wraps Unity's WWW and UnityWebRequest downloads in coroutines that add retries, a stall timeout
 * and error text. Typed LoadWWW overloads hand the body to the caller as bytes, text or texture,
 * and LoadWWWInterruption saves a file behind a cancellable progress popup. HttpRequestTask does
 * single HTTP GET or form POST calls. WebAPIRequestTask runs it once per attempt, checks the b_ver
 * and b_token parameters first, and refreshes the token once when the server answers 401.
 * IsDoneOrTimeoutWWW is the shared wait loop: its timeout counts from the last rise in progress,
 * not from the start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public partial class WWWUtil
{
	/**
	 * フルURLパスからホスト名とパスに分割して返却する
	 */
	public static string[] GetHostPathByFullPath(string url)
	{
		int index;
		// Returns null for a null or empty URL, or when neither scheme marker is found.
		if (false == string.IsNullOrEmpty(url))
		{
			// The scheme is searched anywhere in the string and https wins over http, so any text
			// before the marker is dropped along with it.
			index = url.IndexOf("https://");
			if (0 <= index)
			{
				index += "https://".Length;
			}
			if (index < 0)
			{
				index = url.IndexOf("http://");
				if (0 <= index)
				{
					index += "http://".Length;
				}
			}
			if (index < 0)
			{
				return null;
			}
			url = url.Substring(index, url.Length - index);
			// Splits at the first slash after the scheme, so the path keeps its leading slash:
			// "host/a/b" gives "host" and "/a/b", and "host" alone gives "host" and an empty path.
			index = url.IndexOf("/");
			string[] ret = new string[2];
			if (index < 0)
			{
				ret[0] = url;
				ret[1] = string.Empty;
			}
			else
			{
				ret[0] = url.Substring(0, index);
				ret[1] = url.Substring(index, url.Length - index);
			}
			return ret;
		}
		return null;
	}

	/// <summary>
	/// Each typed overload reads the body inside the callback because the core disposes the WWW
	/// once dst returns; when every try failed, the WWW is null and dst gets a null body.
	/// </summary>
	public static IEnumerator LoadWWW(Action<string, byte[]> dst, string url, byte[] postData, Dictionary<string, string> headers, float timeOut = 30.0f, int tryCount = 6)
	{
		return LoadWWW(delegate(string error, WWW www)
		{
			byte[] responce = null;
			if (null != www)
			{
				responce = www.bytes;
			}
			dst(error, responce);
		}, url, postData, headers, timeOut, tryCount);
	}

	public static IEnumerator LoadWWW(Action<string, string> dst, string url, byte[] postData, Dictionary<string, string> headers, float timeOut = 30.0f, int tryCount = 6)
	{
		return LoadWWW(delegate(string error, WWW www)
		{
			string responce = null;
			if (null != www)
			{
				responce = www.text;
			}
			dst(error, responce);
		}, url, postData, headers, timeOut, tryCount);
	}

	public static IEnumerator LoadWWW(Action<string, Texture2D> dst, string url, byte[] postData, Dictionary<string, string> headers, float timeOut = 30.0f, int tryCount = 6)
	{
		return LoadWWW(delegate(string error, WWW www)
		{
			Texture2D responce = null;
			if (null != www)
			{
				responce = www.texture;
			}
			dst(error, responce);
		}, url, postData, headers, timeOut, tryCount);
	}

	// wwwダウンロード処理とエラー処理とリトライ処理
	private static IEnumerator LoadWWW(Action<string, WWW> dst, string url, byte[] postData, Dictionary<string, string> headers, float timeOut, int tryCount)
	{
		int i;
		string error = null;
		int retryWaitSec = 3;
		WWW www = null;
		// Each try builds a fresh WWW: a plain GET when both postData and headers are null,
		// otherwise the post/header form.
		for (i = 0; i < tryCount; ++i)
		{
			bool isTimeout = false;
			error = null;
			www = (null == postData && null == headers) ? new WWW(url) : new WWW(url, postData, headers);
			// When AssetBundleManager exists, the wait runs through IsDoneOrTimeoutWWW so a
			// stalled download can time out; otherwise the WWW is yielded directly and has no
			// timeout.
			if (null != AssetBundleManager.inst)
			{
				Coroutine corou = AssetBundleManager.inst.StartCoroutine(WWWUtil.IsDoneOrTimeoutWWW(www, timeOut, delegate(bool dstIsTimeout)
				{
					isTimeout = dstIsTimeout;
				}, true));
				yield return corou;
			}
			else
			{
				yield return www;
			}
			error = www.error;
			if (false == isTimeout && string.IsNullOrEmpty(error))
			{
				break;
			}

			error = error ?? (isTimeout ? CommonUtil.timeout_error_text : CommonUtil.network_unstable_error_text);
			error = error.Trim();
			www.Dispose();
			www = null;

			// The 3 second pause also follows the last failed try, before dst is called.
			yield return new WaitForSeconds(retryWaitSec);
		}

		// On success www is kept and error is null; after all tries fail, www is null and error
		// holds the last failure. With tryCount 0 both are null.
		dst(error, www);
		if (null != www)
		{
			www.Dispose();
			www = null;
		}
	}

	/// <summary>
	/// Only kindStore 0 writes the bytes. Any other value leaves an empty file. dst is called with
	/// true once the file is written, or with false after an interruption or failure notice has
	/// been closed.
	/// </summary>
	public static IEnumerator LoadWWWInterruption(Action<bool> dst, string url, string fileName, bool progress, int kindStore = 0)
	{
		OkWindowExec okWindowExec = null;
		LoadingWindow loadingWindow = null;
		OkWindowExec wnd = null;
		bool isInterruption = false;
		// Without progress no stop button exists, so isInterruption stays false and the download
		// cannot be cancelled.
		if (true == progress)
		{
			okWindowExec = OkWindowExec.Create(
				delegate
				{
					isInterruption = true;
				},
				"ポップアップ、通知(本文のみ)", StringTable.GetStringTable(StringTable.TableData.LOADING_DESCRIPTION_0),
				StringTable.GetStringTable(StringTable.TableData.LOADING_CONF_STOP_DOWNLOAD));
			okWindowExec.SetButtonLabelText("ダウンロードを中止");
			loadingWindow = LoadingWindow.Create();
			loadingWindow.SetMainProgressPos(okWindowExec.transform.position);
			loadingWindow.SetProgress(0.0f);
			loadingWindow.LogoNoDisp();
		}

		Dictionary<string, string> headers = new Dictionary<string, string>() { { "Cache-Control", "no-cache, no-store" } };
		string responceError = null;
		int retryWaitSec = 3;
		int tryCount = 6;
		// Six tries, each a no-cache GET, since passing headers selects the post/header WWW form.
		for (int i = 0; i < tryCount; ++i)
		{
			responceError = null;
			byte[] postData = null;
			WWW www = (null == postData && null == headers) ? new WWW(url) : new WWW(url, postData, headers);

			float old_progress = 0.0f;
			DateTime startDateTime = DateTime.Now;
			float timeout = 30.0f;
			bool isTimeout = false;
			while (false == www.isDone)
			{
				if (true == progress)
				{
					loadingWindow.SetProgress(www.progress);
				}
				// The 30 second timeout counts from the last progress increase, so a slow but
				// moving download never times out.
				if (www.progress > old_progress)
				{
					old_progress = www.progress;
					startDateTime = DateTime.Now;
				}

				if (timeout < (DateTime.Now - startDateTime).TotalSeconds)
				{
					isTimeout = true;
					break;
				}

				if (true == isInterruption)
				{
					break;
				}
				yield return null;
			}

			// A try counts as good only if text, bytes and texture are all non-null as well as
			// error-free.
			if (false == isTimeout && null == www.error && false == isInterruption
				&& null != www.text && null != www.bytes && null != www.texture)
			{
				// FileMode.Create truncates any existing file before writing.
				using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
				{
					if (0 == kindStore)
					{
						fileStream.Write(www.bytes, 0, www.bytes.Length);
					}
					fileStream.Close();
				}
				if (null != loadingWindow)
				{
					loadingWindow.SetProgress(1.0f);
				}
				www.Dispose();
				break;
			}

			// A stop request ends the loop at once, with no retry pause and without setting
			// responceError.
			if (true == isInterruption)
			{
				www.Dispose();
				break;
			}

			// After six failures responceError holds the last error and triggers the failure
			// notice below.
			responceError = www.error ?? (isTimeout ? CommonUtil.timeout_error_text : CommonUtil.network_unstable_error_text);
			responceError = responceError.Trim();
			www.Dispose();

			yield return new WaitForSeconds(retryWaitSec);
		}

		if (null != loadingWindow)
		{
			UnityEngine.Object.Destroy(loadingWindow.gameObject);
			loadingWindow = null;
		}

		if (null != okWindowExec)
		{
			UnityEngine.Object.Destroy(okWindowExec.gameObject);
			okWindowExec = null;
		}

		// Interruption takes precedence over an error; success leaves wnd null and skips both
		// notices.
		if (true == isInterruption)
		{
			wnd = OkWindowExec.Create(
				delegate (bool okRes)
				{
				},
				"通知(本文のみ)", StringTable.GetStringTable(StringTable.TableData.DOWNLOAD_INTERRUPTED_TITLE), StringTable.GetStringTable(StringTable.TableData.DOWNLOAD_INTERRUPTED_TEXT));
		}
		else if (null != responceError)
		{
			wnd = OkWindowExec.Create(
				delegate (bool okRes)
				{
				},
				"通知(本文のみ)", StringTable.GetStringTable(StringTable.TableData.DOWNLOAD_FAILED_TITLE), StringTable.GetStringTable(StringTable.TableData.DOWNLOAD_FAILED_TEXT));
		}

		if (null != wnd)
		{
			// A UnityEngine.Object tests as false once destroyed, so this waits until the user
			// closes the notice.
			yield return new WaitWhile(() => wnd);
			wnd = null;
			dst(false);
		}
		else
		{
			dst(true);
		}
	}

	public static Coroutine SendWWWErrorLogStart(string url, string error_text)
	{
		// Joins the URL and the error with fixed labels and the "@@" separator into one client log
		// line.
		return CommonApi.SendClientLogBetaStart("通知文" + url + "@@エラー" + error_text);
	}

	/// <summary>
	/// Only observes the WWW: on timeout it stops waiting but neither aborts nor disposes it. The
	/// result reaches the callback once, after the loop ends.
	/// </summary>
	public static IEnumerator IsDoneOrTimeoutWWW(WWW www, float timeout, Action<bool> dstIsTimeout, bool progress = true)
	{
		float old_progress = 0.0f;
		DateTime startDateTime = DateTime.Now;
		bool isTimeout = false;
		while (false == www.isDone)
		{
			// Progress is mirrored to the logo scene's sub-progress bar only while that scene
			// instance exists.
			if (true == progress && null != GameLogoScene.inst)
			{
				GameLogoScene.inst.m_LoadingCom.SetSubProgress(www.progress);
			}
			if (www.progress > old_progress)
			{
				old_progress = www.progress;
				startDateTime = DateTime.Now;
			}

			if (timeout < (DateTime.Now - startDateTime).TotalSeconds)
			{
				isTimeout = true;
				break;
			}
			yield return null;
		}

		if (null != dstIsTimeout)
		{
			dstIsTimeout(isTimeout);
		}
	}

	public static IEnumerator HttpRequestWithRetryTask(Action<string, string, string> dst, string url, Hashtable headers)
	{
		bool useHttps = url.StartsWith("https://");
		string[] tmp = GetHostPathByFullPath(url);
		// GET with the given headers, retryCountMax 2 (three attempts) and a 15 second stall
		// timeout.
		return HttpRequestTask(dst, useHttps, tmp[0], tmp[1], null, headers, 2, 15.0f);
	}

	/// <summary>
	/// Makes up to retryCountMax + 1 attempts and reports (text, error, status) once. A reply with
	/// an HTTP error code such as 500 still has text and counts as success; the caller must check
	/// status.
	/// </summary>
	public static IEnumerator HttpRequestTask(Action<string, string, string> dst, bool useHttps, string host, string uri, string postParam, Hashtable headers, int retryCountMax, float timeoutTime)
	{
		String url = (useHttps ? "https://" : "http://") + host + uri;
		String wwwText = null;
		String wwwError = null;
		UnityWebRequest wwwRequest = null;
		int retryCount = 0;
		String wwwStatus = null;
		bool isTimeout = false;
		while (retryCount <= retryCountMax)
		{
			// Waits one second before every attempt except the first.
			if (0 < retryCount)
			{
				yield return new WaitForSeconds(1.0f);
			}

			wwwText = null;
			wwwStatus = null;
			wwwError = null;
			isTimeout = false;
			try
			{
				wwwRequest = new UnityWebRequest(url);
				// Non-null postParam means a form POST of its ASCII bytes; null means GET.
				if (postParam != null)
				{
					byte[] postParamBytes = Encoding.ASCII.GetBytes(postParam);
					wwwRequest.method = UnityWebRequest.kHttpVerbPOST;
					wwwRequest.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
					wwwRequest.uploadHandler = new UploadHandlerRaw(postParamBytes);
				}
				else
				{
					wwwRequest.method = UnityWebRequest.kHttpVerbGET;
				}

				if (headers != null)
				{
					foreach (DictionaryEntry header in headers)
					{
						wwwRequest.SetRequestHeader(header.Key.ToString(), header.Value.ToString());
					}
				}
				// A build failure is recorded and counted as an attempt, and the next attempt
				// starts over.
				wwwRequest.downloadHandler = new DownloadHandlerBuffer();
			}
			catch (Exception ex)
			{
				wwwError = "wwwRequest="+url+"=ERROR=" + ex.ToString();
				if (null != wwwRequest)
				{
					wwwRequest.Dispose();
				}

				++retryCount;
				continue;
			}

			AsyncOperation asyncOperation = null;
			try
			{
				asyncOperation = wwwRequest.Send();
			}
			catch (Exception ex)
			{
				if (null != wwwRequest)
				{
					wwwRequest.Dispose();
				}
				wwwError = "asyncOperation=" + url + "=ERROR=" + ex.ToString();

				++retryCount;
				continue;
			}
			{
				float old_progress = 0.0f;
				DateTime startDateTime = DateTime.Now;
				while (!asyncOperation.isDone)
				{
					// When the platform setting IgnoreWebApiOnTimeout is set, waiting stops at
					// once and the request is read in whatever state it is.
					AvabelSetting.Data platformData = AvabelSetting.Instance.GetDataOnPlatform();
					if (null != platformData && true == platformData.IgnoreWebApiOnTimeout)
					{
						break;
					}

					if (asyncOperation.progress > old_progress)
					{
						old_progress = asyncOperation.progress;
						startDateTime = DateTime.Now;
					}

					// As elsewhere, the timeout restarts whenever progress rises. A timeout
					// disposes the request and skips reading it, so status stays null.
					if (timeoutTime < (DateTime.Now - startDateTime).TotalSeconds)
					{
						wwwError = "WWWがタイムアウトしました=" + url;
						isTimeout = true;
						if (null != wwwRequest)
						{
							wwwRequest.Dispose();
						}
						break;
					}

					yield return null;
				}
			}
			if (true == isTimeout)
			{
				++retryCount;
				continue;
			}

			try
			{
				wwwStatus = wwwRequest.responseCode.ToString();
				// Only a network error counts as failure here; any HTTP reply, whatever its code,
				// supplies text.
				if (false == wwwRequest.isNetworkError)
				{
					wwwText = wwwRequest.downloadHandler.text;
				}
				else
				{
					wwwError = "WWWがエラーしました=" + url + "=ERROR=" + wwwRequest.error;
				}
			}
			catch (Exception ex)
			{
				wwwError = "WWWがエラーしました=" + url + "=ERROR=" + ex.ToString();
			}
			finally
			{
				if (null != wwwRequest)
				{
					wwwRequest.Dispose();
				}
			}

			if (null != wwwText)
			{
				break;
			}
			++retryCount;
		}

		// Out of attempts: text is null, and error and status come from the last attempt.
		if (retryCount > retryCountMax)
		{
			dst(null, wwwError, wwwStatus);
			yield break;
		}

		dst(wwwText, wwwError, wwwStatus);
	}

	public static string GetWebAPIRequestParamBase()
	{
		// Values go in unescaped; b_ver comes first and b_token second, where WebAPIRequestTask's
		// checks look for them.
		String postParam = "b_ver=" + AccountInfo.default_garnorex_id + "&b_token=" + AccountInfo.default_garnorex_token
			+ "&g_platform=" + GameConstants.WebAPIPlatformCode + "&g_distribution=" + GameConstants.WebAPIDistributionCode;
		postParam = postParam + "&dfid=" + Avabel.Context.AlvotoAuthService.distributionID;
		postParam = postParam + "&dftoken=" + Avabel.Context.AlvotoAuthService.distributionToken;
		return postParam;
	}

	public static IEnumerator WebAPIRequestTask(Action<string, string, string> dst, string host, string uri, string postParam, MonoBehaviour parent)
	{
		// Defaults: one attempt, a 15 second timeout, no retry on error, and https unless the
		// platform setting disables it.
		return WebAPIRequestTask(dst, host, uri, postParam, parent, 0, 15.0f, false, false);
	}

	public static IEnumerator WebAPIRequestTask(Action<string, string, string> dst, string host, string uri, string postParam, MonoBehaviour parent, int retryCnt, float timeoutTime)
	{
		return WebAPIRequestTask(dst, host, uri, postParam, parent, retryCnt, timeoutTime, false, false);
	}

	public static IEnumerator WebAPIRequestTask(Action<string, string, string> dst, string host, string uri, string postParam, MonoBehaviour parent, int retryCnt, float timeoutTime, bool retryOnError, bool forceHttp = false)
	{
		String wwwText = null;
		String wwwError = null;
		String wwwStatus = null;
		Action<string, string, string> onResponse = (text, error, status) =>
		{
			wwwText = text;
			wwwError = error;
			wwwStatus = status;
		};

		bool useHttps = false == forceHttp && false == AvabelSetting.Instance.GetDataOnPlatform().NotUseHttpsOnWebviewLogin;

		bool isValidId = true;
		bool isValidToken = true;
		// A null or empty postParam skips these checks and is sent as it is.
		if (false == string.IsNullOrEmpty(postParam))
		{
			string idKey = "b_ver=";
			int idIndex = postParam.IndexOf(idKey);
			int idLength = 0;
			if (0 <= idIndex)
			{
				int idStart = idIndex + idKey.Length;
				int idEnd = postParam.IndexOf("&", idStart);
				idLength = (0 <= idEnd) ? idEnd - idStart : postParam.Length - idStart;
			}
			// A missing b_ver key leaves length 0 and fails; "b_ver=0123456789&..." measures 10
			// and passes.
			if (idLength < 10 || 11 < idLength)
			{
				isValidId = false;
			}

			// The key includes "&", so a b_token at the very start of postParam is not found and
			// fails the check.
			string tokenKey = "&b_token=";
			int tokenIndex = postParam.IndexOf(tokenKey);
			int tokenLength = 0;
			if (0 <= tokenIndex)
			{
				int tokenStart = tokenIndex + tokenKey.Length;
				int tokenEnd = postParam.IndexOf("&", tokenStart);
				tokenLength = (0 <= tokenEnd) ? tokenEnd - tokenStart : postParam.Length - tokenStart;
			}
			if (tokenLength <= 0)
			{
				isValidToken = false;
			}
		}

		// Invalid parameters end the task with only an error and no request sent.
		if (false == isValidId || false == isValidToken)
		{
			wwwError = "パラメータエラー";
			dst(wwwText, wwwError, wwwStatus);
			yield break;
		}

		// Start time for the retryOnError timeout, covering all attempts and pauses.
		DateTime startDateTime = DateTime.Now;
		bool isTokenRefreshed = false;
		int i = 0;
		while (true)
		{
			if (0 < i)
			{
				yield return new WaitForSeconds(1.0f);
			}

			// One attempt per pass (retryCountMax 0); onResponse copies the results into the
			// locals above.
			yield return parent.StartCoroutine(WWWUtil.HttpRequestTask(onResponse, useHttps, host, uri, postParam, null, 0, timeoutTime));

			// A 401 is handled once: a second 401 falls through to the normal retry rules.
			if (false == isTokenRefreshed && false == string.IsNullOrEmpty(wwwStatus) && "401" == wwwStatus)
			{
				// token invalid
				isTokenRefreshed = true;
				// In the editor, no refresh happens: a message box is shown and the 401 results
				// are returned.
				if (true == Application.isEditor)
				{
					GameObject messageParent = GameObject.Find("Canvas");
					string message = "トークンエラー=" + wwwError;
					yield return parent.StartCoroutine(CommonApiBase.MessageBoxTask(null, "WebAPI", message, true, messageParent));
					break;
				}

				String anon_token = AccountInfo.default_garnorex_token;
				yield return Avabel.Context.AlvotoAuthService.RefreshToken((bool res) =>
				{
					if (res == true)
					{
						AccountInfo.SetGarnorexToken(Avabel.Context.AlvotoAuthService.garnorexToken);
					}
				});
				// When the token changed, the old token text is replaced throughout postParam so
				// the retry sends the new one.
				if (anon_token != AccountInfo.default_garnorex_token
					&& false == string.IsNullOrEmpty(postParam)
					&& 0 <= postParam.IndexOf(anon_token))
				{
					postParam = postParam.Replace(anon_token, AccountInfo.default_garnorex_token);
				}

				// retry
				++i;
				continue;
			}

			// With retryOnError, a failure with no status is retried regardless of retryCnt; it
			// stops only when the error is a timeout and more than timeoutTime has passed since
			// the first attempt.
			if (true == retryOnError && string.IsNullOrEmpty(wwwStatus))
			{
				if (true == CommonUtilBase.HasTimeoutError(wwwError)
					&& (DateTime.Now - startDateTime).TotalSeconds > timeoutTime)
				{
					string message = "WWWがタイムアウトしました=" + host + uri + "=ERROR=";
					wwwError = string.IsNullOrEmpty(wwwError) ? message : message + wwwError;
					break;
				}

				// retry
				++i;
				continue;
			}

			// Otherwise there are retryCnt + 1 attempts in all: retryCnt 0 means one try, and a
			// result with text and no error ends the loop early.
			if (i >= retryCnt || (null != wwwText && null == wwwError))
			{
				break;
			}

			// retry
			++i;
		}

		dst(wwwText, wwwError, wwwStatus);
	}
}
