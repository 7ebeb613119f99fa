/// <summary>Common reactions of the menus' buttons.</summary>
public static class UI_DEF
{
	/// <summary>A button was pushed: plays the menu selection sound.</summary>
	public static void setButtonPush()
	{
		UISoundManager.PlaySound(UISoundManager.SoundType.MenuSelect);
	}
}
