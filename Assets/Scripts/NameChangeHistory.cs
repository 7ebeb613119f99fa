/*
 * Fetches a player's name change history and shows it in a list window, or in an OK popup when
 * there is none. Everything runs on a temporary GameObject that StartTask creates and that
 * destroys itself at the end. A connect dialog is shown during the request. The coroutine waits
 * until the shown window is deactivated, then invokes the callback.
 */
using System.Collections;
using UnityEngine;

public class NameChangeHistory : MonoBehaviour
{
	public static Coroutine StartTask(System.Action dest,int playerNo)
	{
		GameObject target = new GameObject();
		NameChangeHistory nameChangeHistory = target.AddComponent<NameChangeHistory>();

		return nameChangeHistory.ShowNameChangeHistory(dest,playerNo);
	}

	protected virtual Coroutine ShowNameChangeHistory(System.Action dest,int playerNo)
	{
		return StartCoroutine(ShowNameChangeHistoryInternal(dest,playerNo));
	}

	protected virtual IEnumerator ShowNameChangeHistoryInternal(System.Action dest,int playerNo)
	{
		// A null callback is replaced with a no-op so the final Invoke needs no check.
		if(dest == null)
		{
			dest = ( ) => { };
		}
		ChangeNameGetHistoryResponse response = null;

		// 処理中表示
		CommonUtilBase.CreateConnectDialog();

		// 名前変更履歴取得
		yield return Avabel.ServerAPI.ChangeNameGetHistory(
				( ChangeNameGetHistoryResponse res ) =>
							{
							    response = res;
							},
				playerNo
				);

		// 処理中表示を削除
		CommonUtilBase.DeleteConnectDialog();

		// count chooses the path: for example 3 opens the history list, while 0 shows the
		// not-found popup.
		if( 0 < response.count)
		{
			// 名前変更履歴ウィンドウを開く
			NameChangeHistoryWindow historyWindow = NameChangeHistoryWindow.Create(response);

			// ウィンドウが閉じられるまで待つ
			yield return new WaitUntil(( ) => !historyWindow.gameObject.activeSelf );

			// 閉じられたらウィンドウを消す
			Destroy(historyWindow.gameObject);
			historyWindow = null;
		}
		else
		{
			// 名前変更履歴がなければポップアップ
			OKWindow okWindow = OKWindow.Create();
			okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.m2i_p3_name_change_history_title),StringTable.GetStringTable(StringTable.TableData.m2i_p3_name_change_history_not_found));

			// ウィンドウが閉じられるまで待つ
			yield return new WaitUntil(( ) => !okWindow.gameObject.activeSelf );

			// 閉じられたらウィンドウを消す
			Destroy(okWindow);
			okWindow = null;
		}

		dest.Invoke();
		// The callback runs before the host object is destroyed, since destroying it ends this
		// coroutine.
		Destroy(this.gameObject);
	}
}
