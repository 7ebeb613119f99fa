using System;

/// <summary>
/// A yes/no question; ConfirmAction runs when the player answers yes.
/// </summary>
public class ConfirmDialog
{
	public Action ConfirmAction;

	public UGUI.YesNoDialog dialog { get; private set; }

	public static ConfirmDialog Create(string title, string message)
	{
		var confirm = new ConfirmDialog();
		confirm.dialog = UGUI.YesNoDialog.Create(res =>
		{
			if (res && confirm.ConfirmAction != null)
			{
				confirm.ConfirmAction();
			}
		}, title, message);
		return confirm;
	}
}
