using UnityEngine;

/// <summary>Message windows of the game screen.</summary>
public static class GuiManager
{
	/// <summary>The message is shown once and closed by the player.</summary>
	public const int DISPLAY_SINGLE_TIME = 1;

	/// <summary>Opens a message box with message; display says how it is shown (DISPLAY_SINGLE_TIME), isModal blocks the screen behind it.</summary>
	public static Coroutine OpenMessageWindow(string message, int display, bool isModal)
	{
		return CommonApiBase.MessageBoxStart(message, isModal);
	}
}
