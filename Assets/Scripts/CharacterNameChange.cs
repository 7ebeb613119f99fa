/*
 * Runs the flow of renaming the player's character with a bag item, as a coroutine hosted on a
 * fresh GameObject that destroys itself when done. CharacterNameChangeTask creates the host and
 * starts CharacterNameChangeTaskInternal. That coroutine first asks the server whether renaming is
 * allowed, then loops through a name input window, local checks, a confirm window and the rename
 * request until the player succeeds or closes the input. Errors from either request go through
 * ShowErrorDialog, which picks a message by result code and shows it with ShowOkWindow. The caller
 * learns the outcome only through the dest callback, which receives a success flag and a name just
 * before the host is destroyed.
 */
using UnityEngine;
using System.Collections;
using System;

public class CharacterNameChange : MonoBehaviour
{
	public CharacterNameChange()
	{
	}

	/// <summary>
	/// 作成
	/// </summary>
	/// <returns>クラスの参照</returns>
	static CharacterNameChange Create()
	{
		// Each call makes its own unnamed GameObject, so every task can destroy its host without
		// touching other objects.
		GameObject go = new GameObject();
		return go.AddComponent<CharacterNameChange>();
	}

	/// <summary>
	/// キャラクター名変更タスク(外部からはこれを呼ぶ)
	/// </summary>
	/// <param name="dest">タスクの終了を通知するアクセス</param>
	/// <param name="bagItem">アイテム</param>
	public static Coroutine CharacterNameChangeTask(Action<bool, string> dest,
	                                                InventoryListResponsePacket.Bag bagItem)
	{
		// The coroutine runs on the new host, so it stops if that host is destroyed; a caller can
		// yield on the returned Coroutine to wait for the whole flow.
		var owner = Create();
		return owner.StartCoroutine(owner.CharacterNameChangeTaskInternal(dest,
		                                                                  bagItem));
	}

	/// <summary>
	/// OK画面を表示する
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="body">コンテンツ</param>
	/// <param name="button">ボタン名</param>
	IEnumerator ShowOkWindow(string title, string body, string button)
	{
		// Shows a modal window and yields once per frame until its GameObject becomes inactive,
		// then destroys it, so a caller yielding on this coroutine resumes only after the window
		// closes.
		OKWindow window = null;

		// OKウインドウの生成
		window = OKWindow.Create();

		// モーダル
		window.SetModal();
		
		// テキストをセット
		window.SetText(title, body);
		
		// ボタンテキストをセット
		window.SetButtonText(button);
		
		// OKボタンが押されるまで待つ
		while (window.gameObject.activeSelf) {
			yield return null;
		}
		
		// ウインドウの破棄
		Destroy(window.gameObject);
	}

	/// <summary>
	/// キャラクター名変更の結果がエラーの場合にダイアログを表示する
	/// </summary>
	/// <param name="title">ダイアログのタイトル</param>
	/// <param name="result">APIレスポンス</param>
	/// <param name="restTime">残り時間(変更可能になるまでの時間)</param>
	IEnumerator ShowErrorDialog(string title, ServerApiResult result, int restTime = 0)
	{
		// Each known rename error gets its own message and any other non-Ok result gets a generic
		// one; Ok matches no branch, so the coroutine ends without showing anything.
		if (result == ServerApiResult.ErrorChangeFirstNameAlready) {
			yield return ShowOkWindow(title, StringTable.GetStringTable(StringTable.TableData.common170), StringTable.GetStringTable(StringTable.TableData.common159));
		}
		else if (result == ServerApiResult.ErrorChangeFirstNameImpossible) {
			yield return ShowOkWindow(title, StringTable.GetStringTable(StringTable.TableData.common171), StringTable.GetStringTable(StringTable.TableData.common159));
		}
		else if (result == ServerApiResult.ErrorChangeFirstNamePlayerRevival) {
			yield return ShowOkWindow(title, StringTable.GetStringTable(StringTable.TableData.common161), StringTable.GetStringTable(StringTable.TableData.common159));
		}
		// しばらく待ってから変更ができる
		else if (result == ServerApiResult.ErrorChangeFirstNameNgTimeRestOne) {
			// restTime is in seconds and is rounded up to whole days, e.g. 90000 / 86400 ≈ 1.04
			// gives 2, while 0 gives 0.
			yield return ShowOkWindow(title, string.Format(StringTable.GetStringTable(StringTable.TableData.common160), Mathf.CeilToInt(restTime / 60.0f / 60.0f / 24.0f)), StringTable.GetStringTable(StringTable.TableData.common159));
		}
		else if (result == ServerApiResult.ErrorChangeFirstNameSameName) {
			yield return ShowOkWindow(title, StringTable.GetStringTable(StringTable.TableData.common168), StringTable.GetStringTable(StringTable.TableData.common159));
		}
		// 上記以外のエラー時
		else if (result != ServerApiResult.Ok) {
			yield return ShowOkWindow(title, StringTable.GetStringTable(StringTable.TableData.err_048), StringTable.GetStringTable(StringTable.TableData.common159));
		}
	}

	/// <summary>
	/// キャラクター名変更メインタスク
	/// </summary>
	/// <param name="dest">タスクの終了を通知するアクセス</param>
	/// <param name="bagItem">アイテム</param>
	IEnumerator CharacterNameChangeTaskInternal(Action<bool, string> dest,
		InventoryListResponsePacket.Bag bagItem)
	{
		// Replacing a null callback with an empty lambda lets both later dest calls run without
		// null checks.
		if (dest == null) {
			dest = (bool result, string name) => { };
		}

		CanChangeNameResponse canChangeNameResponse = null;
		string changeName;

		// 名前変更可能かどうか
		// リクエストを投げて結果を待つ
		yield return NetManager.inst.ExchangePacket<CanChangeNameResponse>(res => canChangeNameResponse = res,
		                                                                   new CanChangeNameRequest());

		// On a failed check the error dialog is titled with the item's name, the caller gets false
		// and an empty string, and the host is destroyed.
		if (canChangeNameResponse.result != ServerApiResult.Ok) {
			yield return ShowErrorDialog(((ItemElementBase)bagItem.itemElement).jpName,
			                             canChangeNameResponse.result,
			                             canChangeNameResponse.rest_sec);

			// 終了通知
			dest(false, string.Empty);

			// タスクの破棄
			Destroy(gameObject);
			// Destroy takes effect only after the current frame in Unity, so yield break is what
			// stops the coroutine here.
			yield break;
		}

		// The current name is read once before the loop, and the unchanged-name check and the
		// confirm window's before text both use it.
		string preName = NetManager.inst.mainPlayer.playerName;
		bool isSuccess = false;
		// changeName is overwritten by every input callback and is the value dest finally
		// receives.
		changeName = string.Empty;
		bool isFinished = false;

		// 名前入力ウインドウ
		NameInputWindow window = NameInputWindow.Create(true);
		window.SetText(StringTable.GetStringTable(StringTable.TableData.common155),
		               StringTable.GetStringTable(StringTable.TableData.common156),
		               StringTable.GetStringTable(StringTable.TableData.common158),
		               StringTable.GetStringTable(StringTable.TableData.common159));
		window.DefaultText = StringTable.GetStringTable(StringTable.TableData.common157);
		window.SetModal();

		const string CONST_KEY = "NAME_CHANGE_TIMER";
		// A value from the constant table wins if present; otherwise 2592000 is used, which the
		// next line turns into ceil(2592000 / 86400) = 30 for the confirm text.
		int? timerValue = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(CONST_KEY);
		if (!timerValue.HasValue) {
			timerValue = 2592000;
		}
		int timerDay = Mathf.CeilToInt(timerValue.Value / 60.0f / 60.0f / 24.0f);

		// An empty, unchanged, unconfirmed or server-rejected name continues back to the same
		// input window; only closing without input or a successful rename sets isFinished.
		while (!isFinished) {
			bool isInputName = false;

			// 名前変更受付中
			window.gameObject.SetActive(true);
			// The handler is reassigned each pass, and isInputName starts false each pass, so a
			// window closed without the handler firing counts as leaving the flow.
			window.OnPushButtonFunc = (bool result, string inputName) => {
				isInputName = result;
				changeName = inputName;
			};

			while (window.gameObject.activeSelf) {
				yield return null;
			}
			// The input window is hidden rather than destroyed so the next pass can reactivate it;
			// it is destroyed only after the loop.
			window.gameObject.SetActive(false);

			// 新しい名前を入力しないで閉じた
			if (!isInputName) {
				isFinished = true;
				isSuccess = false;
				continue;
			}

			// 名前が入力されていない
			if (string.IsNullOrEmpty(changeName)) {
				yield return ShowOkWindow(((ItemElementBase)bagItem.itemElement).jpName,
				                          StringTable.GetStringTable(StringTable.TableData.common167),
				                          StringTable.GetStringTable(StringTable.TableData.common159));
				continue;
			}

			// 名前が変更されていない
			if (changeName == preName) {
				yield return ShowOkWindow(((ItemElementBase)bagItem.itemElement).jpName,
				                          StringTable.GetStringTable(StringTable.TableData.common168),
				                          StringTable.GetStringTable(StringTable.TableData.common159));
				continue;
			}

			// 新しい名前を入力して「OK」
			bool? isConfirm = null;
			// isConfirm stays null until the confirm callback answers, and the polling loop below
			// waits for that true or false.
			NameChangeConfirmWindow nameChangeConfirmWindow = NameChangeConfirmWindow.Create((bool result) => {
				isConfirm = result;
			});
			nameChangeConfirmWindow.windowTitleLabelText = ((ItemElementBase)bagItem.itemElement).jpName;
			nameChangeConfirmWindow.beforeTextLabelText = preName;
			nameChangeConfirmWindow.afterTextLabelText = changeName;
			nameChangeConfirmWindow.infoTextLabelText = string.Format(StringTable.GetStringTable(StringTable.TableData.common164), timerDay);
			nameChangeConfirmWindow.applyButtonTextLabelText = StringTable.GetStringTable(StringTable.TableData.common165);
			nameChangeConfirmWindow.cancelButtonTextLabelText = StringTable.GetStringTable(StringTable.TableData.common166);

			while (!isConfirm.HasValue) {
				yield return null;
			}
			Destroy(nameChangeConfirmWindow.gameObject);

			// Cancelling the confirmation returns to the input window instead of ending the flow.
			if (!isConfirm.Value) {
				continue;
			}

			// アイテムで名前変更
			ChangeNameByItemResponse changeNameResponse = null;

			// リクエストを投げて結果を待つ
			yield return NetManager.inst.ExchangePacket<ChangeNameByItemResponse>(res => changeNameResponse = res,
			                                                                      new ChangeNameByItemRequest(bagItem.itemUniqueNo,
			                                                                                                  changeName));

			// A server rejection shows the matching dialog, with rest_sec feeding the day count,
			// and loops back so another name can be tried.
			if (changeNameResponse.result != ServerApiResult.Ok) {
				yield return ShowErrorDialog(((ItemElementBase)bagItem.itemElement).jpName,
				                             changeNameResponse.result,
				                             changeNameResponse.rest_sec);
				continue;
			}

			// After the server accepts the rename, the field player's name and life bar, and the
			// character select entry, are updated locally with changeName.
			FieldPlayerController fieldPlayerCtrl = PlayerController.inst.fieldPlayer.FieldPlayerCtrl;
			fieldPlayerCtrl.fieldPlayer.playerName = changeName;
			fieldPlayerCtrl.LifeBarUpdate();

			CharacterSelectWindow.UpdateCharacterName(fieldPlayerCtrl.fieldPlayer.playerNo,
			                                          changeName);

			// OKウインドウの生成
			OKWindow okWindow = OKWindow.Create();
			
			// モーダル
			okWindow.SetModal();
			
			// テキストをセット
			okWindow.SetText(((ItemElementBase)bagItem.itemElement).jpName,
				StringTable.GetStringTable(StringTable.TableData.common169));
			
			// ボタンテキストをセット
			okWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.cm_close));
			
			// OKボタンが押されるまで待つ
			while (okWindow.gameObject.activeSelf) {
				yield return null;
			}
			
			// ウインドウの破棄
			Destroy(okWindow.gameObject);

			// Both flags end the loop; the input window is then destroyed, dest gets true and the
			// new name, and the host is destroyed.
			isSuccess = true;
			isFinished = true;
		}

		Destroy(window.gameObject);

		// コールバック
		dest(isSuccess, changeName);

		// タスクの破棄
		Destroy(gameObject);
	}
}
