/*
 * Holds the recipient IDs and message for a friend push notification and sends them through
 * CommonApi. Transmission builds the final text from a string table format with the player's name,
 * counts a connection open in ConnectCounter, and when the response arrives decrements the counter
 * and reports to the caller.
 */
using System;
using UnityEngine;

namespace FriendPushNotifications
{
	// Push通知送信マネージャ
	public class PushNotificationsManager : IPushNotificationsManager
	{
		// 送信先IDの一覧
		private int[] m_target_ids = new int[0];
		private string m_message = string.Empty;

		public PushNotificationsManager()
		{
		}

		// 送信先IDの一覧アクセサ
		public int[] target_ids
		{
			get {
				return m_target_ids;
			}
			set {
				m_target_ids = value;
			}
		}

		// メッセージアクセサ
		public string message
		{
			get {
				return m_message;
			}
			set {
				m_message = value;
			}
		}

		// パロ送信
		public Coroutine Transmission(System.Action<ServerApiResult> dst) {
			// The table string supplies the layout; the player name is format argument 0 and the
			// message argument 1.
			string message_ex = string.Format(StringTable.GetStringTable(StringTable.TableData.FRIEND_PUSH_MESSAGE_FORMAT), PlayerController.inst.fieldPlayer.playerName, m_message);
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.SendPushNotificationsToFriends((PushNotificationMessageResponsePacket response) => {
				ConnectCounter.GetInstance().MinusCount();
				// The response packet is not read here, and dst receives SUCCESS.
				dst(ServerApiResult.SUCCESS);
			}, message_ex, m_target_ids, StringTable.GetStringTable(StringTable.TableData.FRIEND_PUSH_NOTIFICATION_TITLE));
		}
	}
}
