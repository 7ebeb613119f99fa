/*
 * Runs the skill boost flows, starting a boost and cancelling the running one, as coroutines built
 * from server packet exchanges, modal windows and waits for those windows to close. Each flow asks
 * the user to confirm, sends the request between a connect dialog's creation and deletion, shows
 * an error or success window, and then refetches the boost info into the player state. The outcome
 * is reported through a bool callback rather than a return value. The callers must drive the
 * returned IEnumerator as a coroutine, since every step waits on the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SkillBoost
{
	public class SkillBoostExec
	{
		#region パブリック関数郡

		/// <summary>スキルブースト実行処理</summary>
		/// <param name="dst">実行結果の返却用</param>
		/// <param name="skillBoostTableIdx">スキルブーストの管理テーブル（指定無しならば設定から読み込む）</param>
		/// <param name="isShortCut">ショートカットからの実行か</param>
		public static IEnumerator UseSkillBoostExec(System.Action<bool> dst, int?   skillBoostTableIdx, bool isShortCut = false )
		{
			// A null callback is swapped for a no-op so every later exit path can invoke it
			// without a check.
			if( null == dst )
			{
				dst = (res) => { };
			}

			// When started from a shortcut, the joystick is shown while the confirm menu is open;
			// it is hidden again only after the user confirms, so it stays visible on every
			// earlier exit.
			if( true == isShortCut )
			{
				UIManager.playerControlPad.directionJoystick.Visible = true;
			}

			//参照する所持経験値を取得
			int possessionJexp = 0;
			CommonUtilBase.CreateConnectDialog();
			// The current job exp is fetched before the menu opens so the menu can show needed
			// against owned exp; if the callback never runs, 0 is shown.
			yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((res) =>
			{
				possessionJexp = res.inJobNowExp;
			}, new ChrStatRequestPacket());
			CommonUtilBase.DeleteConnectDialog();

			// A null index means the saved setting is used, so callers can pass an explicit table
			// index to override it.
			if( null == skillBoostTableIdx )
			{
				skillBoostTableIdx = CommonApi.LoadSkillBoostSetting();
			}

			// An index missing from the table goes to the generic error dialog; ERROR matches
			// neither specific case there, so the failure text is shown.
			SkillBoostTableElement useboostData = GlobalResources.GLOBAL_RESOURCES.skillBoostTableData.FindIdx(skillBoostTableIdx.Value);
			if (useboostData == null)
			{
				yield return CommonUtilBase.StartCoroutine(UseErrorDialogExec(ServerApiResult.ERROR));
				dst.Invoke(false);
				yield break;
			}

			//確認メニューオープン
			var menu = SkillBoostConfirmUseMenu.Create();
			menu.SetJexp(useboostData.needJobExp, possessionJexp);
			menu.SetSkillBoostEffectTime(useboostData.effectTime, useboostData.coolTime);
			bool isUse = false;
			// The menu's result callback only records the choice; the wait below keeps the flow
			// paused until menu compares equal to null.
			menu.dstResult = (res) =>
			{
				isUse = res;
			};

			//ユーザーの応答
			yield return CommonUtilBase.StartCoroutine(new WaitWhile(() => menu != null));

			if (isUse == false)
			{
				dst.Invoke(false);
				yield break;
			}

			if( true == isShortCut )
			{
				UIManager.playerControlPad.directionJoystick.Visible = false;
			}

			//スキルブーストの実行
			CommonUtilBase.CreateConnectDialog();
			BoostAllSkillResponsePacket response = null;
			// The index is narrowed to byte here because the request packet takes a byte ID.
			yield return CommonUtilBase.StartCoroutine(TransferUseSkillBoost((res) =>
			{
				response = res;
			}, (byte)skillBoostTableIdx.Value));
			CommonUtilBase.DeleteConnectDialog();

			//失敗したときの対応
			if (response.Result != ServerApiResult.SKILL_BOOST_RESULT_SUCCESS)
			{
				// Any result other than success, including the two specific error codes, shows its
				// dialog and reports false without refreshing the boost info.
				yield return CommonUtilBase.StartCoroutine(UseErrorDialogExec(response.Result));
				dst.Invoke(false);
				yield break;
			}

			var okWnd = OkWindowExec.Create((res) => { }, StringTable.GetStringTable(StringTable.TableData.SKILLBOOSTING), StringTable.GetStringTable(StringTable.TableData.SB_SUCCESS));
			yield return CommonUtilBase.StartCoroutine(new WaitWhile(() => okWnd != null));

			//通信成功したので、スキルブースト情報を更新
			yield return TransfergetSkillBoostInfoList((res) =>
			{
				// The player state is replaced with the server's list; the shortcut manager is
				// informed only with true, and only when a boost is active after the update.
				PlayerController.inst.SetSkillBoostInfo(res);
				if (PlayerController.inst.isSkillBoost)
				{
					ShortCutManager.m_inst.InformSkillBoost(true);
				}
			});

			// True is reported only after the success window closes and the refresh exchange has
			// finished.
			dst.Invoke(true);
		}

		#endregion

		#region プライベート関数郡

		/// <summary>パケットの中継をするコルーチン</summary>
		/// <param name="dst">戻り値を返すdstのハンドル</param>
		/// <param name="skillBoostID">スキルブーストのＩＤ</param>
		/// <returns>IEnumerator用</returns>
		private static IEnumerator TransferUseSkillBoost(System.Action<BoostAllSkillResponsePacket> dst, byte skillBoostID)
		{
			//スキルブーストのAPIを呼ぶ
			yield return NetManager.inst.ExchangePacket<BoostAllSkillResponsePacket>((res) =>
			{
				// Forwards the response unchanged so the caller can keep it in its own local.
				dst.Invoke(res);
			}, new BoostAllSkillRequestPacket(skillBoostID));
		}

		/// <summary>スキルブーストが失敗していたときのエラー処理（スキルブーストを使った時のエラー表示）</summary>
		/// <param name="result">エラーの結果を渡す</param>
		/// <returns>IEnumerator用</returns>
		private static IEnumerator UseErrorDialogExec(ServerApiResult result)
		{
			// The title is always the verify text; only the detail varies, with every unlisted
			// result falling back to the failure text.
			string verify_message = StringTable.GetStringTable(StringTable.TableData.SB_VER);
			string detail_message = string.Empty;

			if (result == ServerApiResult.SKILL_BOOST_RESULT_ERR_ALREADY_BOOSTED)
			{
				detail_message = StringTable.GetStringTable(StringTable.TableData.SB_ALREADY);
			}
			else if (result == ServerApiResult.SKILL_BOOST_RESULT_ERR_NOT_ENOUGH_ITEMS)
			{
				detail_message = StringTable.GetStringTable(StringTable.TableData.SB_NOT_ENOUGH);
			}
			else
			{
				detail_message = StringTable.GetStringTable(StringTable.TableData.SB_FAIL);
			}

			var okWnd = OkWindowExec.Create((res) => { }, verify_message, detail_message);

			yield return CommonUtilBase.StartCoroutine(new WaitWhile(() => okWnd != null));
		}


		/// <summary>
		/// 廻してるスキルブーストの取得
		/// </summary>
		/// <param name="dst">取得結果の返却用</param>
		public static Coroutine TransfergetSkillBoostInfoList(System.Action<SkillBoostInfoResponsePacket> dst)
		{
			//スキルブーストのＡＰＩを呼ぶ
			return NetManager.inst.ExchangePacket<SkillBoostInfoResponsePacket>((res) =>
			{
				// Returns the exchange's Coroutine directly, so callers can yield it without
				// StartCoroutine.
				dst.Invoke(res);
			}, new SkillBoostInfoRequestPacket());
		}


		/// <summary>スキルブーストの中断処理</summary>
		/// <param name="dst">中断結果の返却用（成功時true/失敗時false）</param>
		public static IEnumerator CancelSkillBoostExec(System.Action<bool> dst)
		{
			//中断の確認
			bool isYes = false;
			// The yes/no window's callback stores the choice, and the flow resumes only once wnd
			// compares equal to null.
			var wnd = YesNoExec.Create((isOK) =>
			{
				isYes = isOK;
			}, StringTable.GetStringTable(StringTable.TableData.SB_CANCEL), StringTable.GetStringTable(StringTable.TableData.SB_CANCEL_CONFIRM));
			wnd.SetButtonText(StringTable.GetStringTable(StringTable.TableData.YES), StringTable.GetStringTable(StringTable.TableData.NO));

			yield return CommonUtilBase.StartCoroutine(new WaitWhile(() => wnd != null));

			//OKを選択していない
			if (!isYes)
			{
				dst.Invoke(false);
				yield break;
			}

			//強制的に中断
			CommonUtilBase.CreateConnectDialog();
			// The response starts as null and is set by the exchange callback before its Result is
			// read.
			CancelSkillBoostResponsePacket response = null;
			yield return TransferCancelSkillBoost((res) =>
			{
				response = res;
			});
			CommonUtilBase.DeleteConnectDialog();

			//失敗したときの対応
			if (response.Result != ServerApiResult.SKILL_BOOST_RESULT_SUCCESS)
			{
				yield return CommonUtilBase.StartCoroutine(CancelErrorDialogExec(response.Result));
				dst.Invoke(false);
				yield break;
			}

			var okWnd = OkWindowExec.Create((res) => { }, StringTable.GetStringTable(StringTable.TableData.SB_CANCEL), StringTable.GetStringTable(StringTable.TableData.SB_CANCEL_SUCCESS));
			yield return CommonUtilBase.StartCoroutine(new WaitWhile(() => okWnd != null));

			//通信成功したので、スキルブースト情報を更新
			CommonUtilBase.CreateConnectDialog();
			// Unlike the start flow, this refresh runs inside a connect dialog.
			yield return TransfergetSkillBoostInfoList((res) =>
			{
				PlayerController.inst.SetSkillBoostInfo(res);
				if (PlayerController.inst.isSkillBoost)
				{
					ShortCutManager.m_inst.InformSkillBoost(true);
				}
			});
			CommonUtilBase.DeleteConnectDialog();

			dst.Invoke(true);
		}

		/// <summary>
		/// Sends a cancel request with no arguments and hands the response back through the
		/// callback.
		/// </summary>
		private static Coroutine TransferCancelSkillBoost(System.Action<CancelSkillBoostResponsePacket> dst)
		{
			//スキルブーストのＡＰＩを呼ぶ
			return NetManager.inst.ExchangePacket<CancelSkillBoostResponsePacket>((res) =>
			{
				dst.Invoke(res);
			}, new CancelSkillBoostRequestPacket());
		}

		private static IEnumerator CancelErrorDialogExec(ServerApiResult result)
		{
			string detail_mesasge = string.Empty;
			// Not-boosted gets its own message; every other error code shows the general failure
			// text under the cancel title.
			if (result == ServerApiResult.SKILL_BOOST_RESULT_ERR_NOT_BOOSTED)
			{
				detail_mesasge = StringTable.GetStringTable(StringTable.TableData.SKILLBOOST_IS_NONE);
			}
			else
			{
				detail_mesasge = StringTable.GetStringTable(StringTable.TableData.SB_FAIL);
			}
			var okWnd = OkWindowExec.Create((res) => { }, StringTable.GetStringTable(StringTable.TableData.SB_CANCEL), detail_mesasge);

			yield return CommonUtilBase.StartCoroutine(new WaitWhile(() => okWnd != null));
		}

		#endregion
	}
}
