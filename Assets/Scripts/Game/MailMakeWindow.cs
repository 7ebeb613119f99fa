using System;

/// <summary>
/// Opens the mail composer (MailMakeWindow2) already filled in, and the text rules of a mail
/// body: a body keeps its line breaks, a reply quotes the mail it answers.
/// </summary>
public static class MailMakeWindow
{
	/// <summary>Prefix of each quoted line of a reply.</summary>
	private const string QUOTE_PREFIX = "> ";

	/// <summary>Opens the composer with a body and a subject (empty ones stay blank).</summary>
	public static MailMakeWindow2 Create(Action<MailMenuWindow.Result> res, string message, string subject)
	{
		MailMakeWindow2 window = MailMakeWindow2.Create(res);
		window.message_input_text = message;
		window.subject_input_text = subject;
		return window;
	}

	/// <summary>Opens the composer addressed to friends with the subject and body of a mail (to send it again).</summary>
	public static MailMakeWindow2 Create(Action<MailMenuWindow.Result> res, MailInfo mail)
	{
		MailMakeWindow2 window = MailMakeWindow2.Create(res);
		window.address_pull_down_selection = StringTable.GetStringTable(StringTable.TableData.MAIL_SUBTITLE_FRIEND);
		window.subject_input_text = mail.title;
		window.message_input_text = mail.messsage;
		return window;
	}

	/// <summary>Typed mail text without invalid characters, keeping line breaks.</summary>
	public static string ReplaceInvalidChars(string text)
	{
		return CommonUtilBase.ReplaceInvalidChars_ExcNewLine(text);
	}

	/// <summary>The body of a reply: two empty lines to write in, then the answered mail quoted line by line.</summary>
	public static string ReplyTextSetting(string message)
	{
		string text = "\n\n";
		if (string.IsNullOrEmpty(message))
		{
			return text;
		}
		foreach (string line in message.Split('\n'))
		{
			text += QUOTE_PREFIX + line + "\n";
		}
		return text;
	}
}
