/*
 * Builds the OK dialog shown after a push send, choosing the success or failure message pair from
 * the result.
 */
using System;
using UnityEngine;

namespace FriendPushNotifications
{
	public class TransmissionResultWindow
	{
		public TransmissionResultWindow() {
		}

		// 送信結果ウィンドウ生成
		public static OKWindowWithMultiMessage Create(System.Action dst, ServerApiResult result) {
			// 失敗時のメッセージ
			string message1 = StringTable.GetStringTable(StringTable.TableData.FRIEND_PUSH_FAILURE_MESSAGE1);
			string message2 = StringTable.GetStringTable(StringTable.TableData.FRIEND_PUSH_FAILURE_MESSAGE2);

			// Any result other than SUCCESS keeps the failure messages.
			if (result == ServerApiResult.SUCCESS) {
				// 成功時のメッセージ
				message1 = StringTable.GetStringTable(StringTable.TableData.FRIEND_PUSH_SUCCESS_MESSAGE1);
				message2 = StringTable.GetStringTable(StringTable.TableData.FRIEND_PUSH_SUCCESS_MESSAGE2);
			}

			return OKWindowWithMultiMessage.Create(dst, message1, message2);
		}
	}
}
