/*
 * Notification row that keeps a receiver object, a method name and a notify type from SetInfo, and
 * on click forwards the type to that method through Unity's SendMessage.
 */
using UnityEngine;

public class MailNotifyBar : MonoBehaviour
{
	[SerializeField]
	private UILabel TextLabel;

	private GameObject eventReceiver;

	private string callWhenSelected;

	private MailNotifyWindow.NotifyType notifyType;

	public void SetInfo(GameObject in_eventReceiver, string callName, MailNotifyWindow.NotifyType type, string text)
	{
		eventReceiver = in_eventReceiver;
		callWhenSelected = callName;
		notifyType = type;
		SetLabelText(TextLabel, text);
	}

	private void OnClick()
	{
		// DontRequireReceiver means a receiver without the named method is skipped without an
		// error; SetInfo must have run first so a receiver exists.
		SendMessageTo(eventReceiver, callWhenSelected, notifyType, SendMessageOptions.DontRequireReceiver);
	}

	internal static void SetLabelText(UILabel a, string b)
	{
		a.text = b;
	}

	internal static void SendMessageTo(GameObject a, string b, object c, SendMessageOptions d)
	{
		a.SendMessage(b, c, d);
	}
}
