/*
 * Forwards a trigger exit to a registered object: SetInfo stores the target, method name and
 * expected collider name, and each exit whose object name matches exactly calls that method
 * through SendMessage.
 */
using UnityEngine;

public class EvolutionDungionEventTriger : MonoBehaviour
{
	/// <summary>勇者判定時に通知するイベント名</summary>
	private GameObject eventSendObject;
	/// <summary>勇者判定時に通知するイベントメソッド名</summary>
	private string eventSendMethod;

	/// <summary>コライダーのオブジェクト名判定用文字列(指定時のみ)</summary>
	private string colliderJudgObjName;

	/// <summary>
	/// イベント宛先の登録
	/// </summary>
	/// <param name="sendObj">Send obj.</param>
	/// <param name="sendMethod">Send method.</param>
	/// <param name="judgName">Judg name.</param>
	public void SetInfo(GameObject sendObj, string sendMethod, string judgName)
	{
		eventSendObject = sendObj;
		eventSendMethod = sendMethod;
		colliderJudgObjName = judgName;
	}

	void OnTriggerExit(Collider col)
	{
		// Until SetInfo supplies a target, exits are ignored.
		if (eventSendObject == null) {
			return;
		}
		//設定オブジェクト名によるイベントコールの設定判定
		if (colliderJudgObjName == col.gameObject.name) {
			eventSendObject.SendMessage (eventSendMethod);
		}
	}
}
