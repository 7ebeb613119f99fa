using System;

/// <summary>Shows a message to the player in an OK dialog over the current screen.</summary>
public class PopupManager
{
	public static readonly PopupManager Instance = new PopupManager();

	/// <summary>Opens the dialog with the message; view names the screen it is shown over (the dialog sits on the UI root of any screen).</summary>
	public OkWindowExec PopupDialog(string view, string message)
	{
		return OkWindowExec.Create(delegate(bool ok)
		{
		}, string.Empty, message);
	}
}

/// <summary>Common warning texts, each read from the string master under its type's name.</summary>
public static class WarnCommonMessage
{
	public enum MessageType
	{
		/// <summary>The code has been used.</summary>
		ConfirmCodeUsed,
	}

	public static string GetMessage(MessageType type)
	{
		return StringMaster.GetString(type.ToString());
	}
}
