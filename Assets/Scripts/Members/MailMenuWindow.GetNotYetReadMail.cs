using System.Collections;

public partial class MailMenuWindow
{
	/// <summary>
	/// Loads the received friend and guild mail and, for each group holding unread mail, raises
	/// its notify flag and shows the mail icon (as a mail notice does). Used after a draw, whose
	/// prizes may arrive by mail.
	/// </summary>
	public static IEnumerator GetNotYetReadMail()
	{
		CompactDictionary<MailGroup, MailInfo[]> lists = null;
		yield return GetMailList(dict => lists = dict, new MailGroup[] { MailGroup.FRIEND_RECEIVE, MailGroup.GUILD_RECEIVE }, true);
		if (lists == null)
		{
			yield break;
		}
		foreach (var pair in lists)
		{
			if (pair.Value == null || !System.Array.Exists(pair.Value, mail => !mail.is_already_read))
			{
				continue;
			}
			MenuIconExec.AddIcon(MenuIconDatas.IconKind.Mail);
			MailNotifyWindow.SetNotifyFlag(pair.Key == MailGroup.GUILD_RECEIVE ? MailNotifyWindow.NotifyType.Guild : MailNotifyWindow.NotifyType.Friend, true);
		}
	}
}
