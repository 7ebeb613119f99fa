using MyRoom;
using UnityEngine;

namespace MyRoomEdit
{
	public class LayoutMapExitButtonManager : GuildRoomEdit.LayoutMapExitButtonManager
	{
		public LayoutMapExitButtonManager() : base()
		{
		}

		public new static GameObject Create()
		{
			GameObject gameObject = new GameObject(Module.gwn<string>(3356287408u));
			gameObject.AddComponent<LayoutMapExitButtonManager>();
			return gameObject;
		}

		protected override void OnExitButton()
		{
			YesNoWindow yesNoWindow;

			// The main UI stays hidden while the confirmation is open and comes back only when the
			// player answers no (play too, as the guild room's answer brings it back).
			UIManager.MainUIVisible = false;

			/* サーバアクセスキューの完了を待つと時間がかかるので、 */
			/* 抜ける前にサーバアクセスキューを無効にする           */
			SceneManager.invalidGamePlay = true;

			// On yes the queue is re-enabled before moving, so requests are not left disabled in
			// the next room.
			yesNoWindow = YesNoWindow.Create(delegate(bool res)
			{
				if (res)
				{
					/* サーバアクセスキューの完了を待たずに抜けているので、 */
					/* 別ルームに行き先を変更したときに、キューが別ルームに */
					/* 入ったままになり、ゲーム進行が止まらないようにしておく   */
					SceneManager.invalidGamePlay = false;

					new GoMyRoomManager().GoGuildRoom();
				}
				else
				{
					UIManager.MainUIVisible = true;
					SceneManager.invalidGamePlay = false;
				}
			});
			yesNoWindow.SetText(StringTable.GetStringTable((StringTable.TableData)5185), StringTable.GetStringTable((StringTable.TableData)5186));
			yesNoWindow.SetButtonText(StringTable.GetStringTable((StringTable.TableData)11), StringTable.GetStringTable((StringTable.TableData)12));
			// Modal, so the edit screen cannot be used until the player answers.
			yesNoWindow.SetModal();
		}
	}
}
