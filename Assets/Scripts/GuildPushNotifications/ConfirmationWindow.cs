/*
 * Guild variant of the friend push-notification confirmation dialog, created from its own UI
 * prefab and showing a guild-specific message once the base Awake has run.
 */
using UnityEngine;

namespace GuildPushNotifications
{
	// プッシュ設定確認ダイアログ
	public class ConfirmationWindow : FriendPushNotifications.ConfirmationWindow
	{
		public ConfirmationWindow() { }
		public static ConfirmationWindow Create() { return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/GuildPushNotifications/ConfirmationWindow", false).GetComponent<ConfirmationWindow>(); }
		// Unity用メソッド
		protected new void Awake()
		{
			base.Awake();
			message_text = StringTable.GetStringTable(StringTable.TableData.GPN_CONFIRMATION_WINDOW_MESSAGE);
		}
	}

}
