/*
 * Runs the first-launch login steps and authentication for the game. FirstLoginLog saves the
 * current launch state to PlayerPrefs. For most states it then awaits StartAuth, sends a client
 * log, and calls EndAuth. StartAuth repeats StartAuthInternalNoDialog, showing a retry dialog
 * after each failure. StartAuthInternalNoDialog blocks repeated or redundant attempts through
 * lastAuthTryTime and socketWapper, then calls CommonApi.AuthLoginTask and copies ban, account and
 * connection data from its result into this class's fields.
 */
using System;
using System.Collections;
using Avabel.Context.PlayerPrefsService;
using UnityEngine;


/// <summary>
/// ネットワーク管理クラス
/// </summary>
public partial class NetManager : MonoBehaviour
{
	/// <summary>
	/// 初回起動ステートに応じたログイン処理
	/// </summary>
	public IEnumerator FirstLoginLog(ApplicationConfig.FirstLaunchState state)
	{
		const string LOG_TAG = "NetManager.Login: ";

		// Stores the state's integer value; every listed case calls this before doing anything
		// else.
		void SaveState(int value)
		{
			PlayerPrefs.SetInt(Keys.FirstLaunch.STATE, value);
		}

		// After the first launch, no state is saved and StartAuth is not run here; only the log
		// and EndAuth happen.
		if (!ApplicationConfig.isFirstLaunch)
		{
			CommonApi.SendClientLog(LOG_TAG + "default");
			EndAuth();
			yield break;
		}

		int stateValue = (int)state;

		switch (state)
		{
			// States not listed below are neither saved nor logged.
			default:
			{
				break;
			}

			case ApplicationConfig.FirstLaunchState.BeginCharMake:
			{
				SaveState(stateValue);
				yield return this.StartAuth();
				CommonApi.SendClientLog(LOG_TAG + "default");
				EndAuth();
				break;
			}
			
			case ApplicationConfig.FirstLaunchState.ClickLogin:
			{
				SaveState(stateValue);
				yield return this.StartAuth();
				CommonApi.SendClientLog(LOG_TAG + "ClickLogin");
				EndAuth();
				break;
			}
			
			// This case and Finish only save and log; they never start or end authentication.
			case ApplicationConfig.FirstLaunchState.FinishLoading:
			{
				SaveState(stateValue);
				CommonApi.SendClientLog(
					$@"Login Request! Client-Spec:{StringTable.languageType.ToString()}, {Application.platform.ToString()}, Model:{SystemInfo.deviceModel.ToString()}");
				break;
			}
				
			case ApplicationConfig.FirstLaunchState.BeginLogin:
			{
				SaveState(stateValue);
				yield return this.StartAuth();
				CommonApi.SendClientLog(LOG_TAG + "BeginLogin");
				EndAuth();
				break;
			}

			case ApplicationConfig.FirstLaunchState.TitleDisp:
			{
				SaveState(stateValue);
				yield return this.StartAuth();
				CommonApi.SendClientLog(LOG_TAG + "TitleDisp");
				EndAuth();
				break;
			}

			case ApplicationConfig.FirstLaunchState.Finish:
			{
				SaveState(stateValue);
				CommonApi.SendClientLog(LOG_TAG + "Finish()");
				break;
			}
		}
	}

	// ===================================================
	// 汎用リクエスト

	/// <summary>
	/// 認証開始。失敗時はダイアログを表示して再認証する
	/// </summary>
	public IEnumerator StartAuth(Action<int, bool> dest = null, HostAndPort[] trying_hostS = null)
	{
		// A no-op callback lets the loop call dest without null checks.
		if (dest == null)
		{
			dest = (res, gm) => { };
		}

		int authResult = 0;
		bool isGmFlag = false;
		// The loop exits only on 16, or on maintenance (3) for a GM account. For example, 3 with
		// gm false shows the maintenance text, then retries after the dialog.
		while (true)
		{
			yield return StartAuthInternalNoDialog((res, gm) =>
			{
				authResult = res;
				isGmFlag = gm;
			}, trying_hostS);

			if (authResult == 16)
			{
				dest(authResult, isGmFlag);
				yield break;
			}

			string message = StringTable.SystemUI3;
			if (authResult == 3)
			{
				message = AvabelSetting.Instance.MentenansText;
			}

			// Any negative result overrides the maintenance message.
			if (authResult < 0)
			{
				message = StringTable.SystemUI1;
			}

			yield return CommonApiBase.MessageBoxTask(
				null, string.Empty, message, StringTable.RetryUI1, true,
				GameSystemBase.UIRoot.gameObject, null, true);

			if (isGmFlag && authResult == 3)
			{
				dest(authResult, isGmFlag);
				yield break;
			}

			// Without this reset, a callback that is never invoked would leave the previous
			// attempt's values in place.
			authResult = 0;
			isGmFlag = false;
		}
	}

	/// <summary>
	/// ダイアログなしで認証
	/// </summary>
	public IEnumerator StartAuthInternalNoDialog(Action<int, bool> dest = null, HostAndPort[] candidacyHosts = null)
	{
		if (dest == null)
		{
			dest = (res, gm) => { };
		}

		// 前回の認証試行から60秒以上経っていれば解除
		if (lastAuthTryTime.HasValue && Time.time - lastAuthTryTime.Value >= 60f)
		{
			lastAuthTryTime = null;
		}

		// Example: an attempt starts at 10s and never completes. A call at 40s gets the overload
		// code without a request, while a call at 70s has already been cleared above.
		if (lastAuthTryTime.HasValue)
		{
			dest(AvabelSetting.Instance.GetDataOnPlatform().NeoAuthLoginOverloadErrorCode, false);
			yield break;
		}

		// An existing socket counts as signed in, so no new request is made.
		if (socketWapper != null)
		{
			dest(16, false);
			yield break;
		}

		// Set before the request; the callback clears it, so it stays set only if the callback
		// never runs.
		lastAuthTryTime = Time.time;
		yield return CommonApi.AuthLoginTask((authResult, socket) =>
		{
			lastAuthTryTime = null;
			// When both are present, the socket and fields are stored even if inResult is not
			// none, which then reports 4097.
			if (authResult != null && socket != null)
			{
				socketWapper = socket;
				banLv = authResult.inBanLevelNo;
				isBanAccountMove = authResult.isBanAccountMove;
				
				banLostHour = authResult.banLostHour;
				// An unparsable creation time leaves firstBootDateTime unchanged.
				if (DateTime.TryParse(authResult.accountCreateTime, out var t))
				{
					firstBootDateTime = t;
				}
				dispBanLv = authResult.banLevel;
				isInspection = authResult.isInspection;
				banTradeLostHour = authResult.banTradeLostHour;
				banStartTime = authResult.banStartTime;
				if (socket != null)
				{
					hostAndPort = socket.ConnectToHost;
				}

				termAgreeTime = authResult.tosAgreeTime;
				// In the codes of this callback: 16 signed in, 3 maintenance, 4097 failed.
				dest(authResult.inResult == DeserializeError.none ? 16 : authResult.inResult == DeserializeError.maintenance ? 3 : 4097, authResult.gmFlag);
			}
			else if (authResult != null && authResult.inResult == DeserializeError.maintenance)
			{
				dest(3, authResult.gmFlag);
			}
			else
			{
				dest(4097, false);
			}
		}, accinfo, candidacyHosts, 10.0f, this);
	}
}
