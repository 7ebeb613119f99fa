/// <summary>Common texts whose wording depends on how they are shown.</summary>
public static class LocalizationCommonTextResources
{
	/// <summary>Format ({0}: the player's name) of the title of a menu about a player, in its scrolling form or not.</summary>
	public static string GetTitleScroll(bool scroll)
	{
		return StringTable.GetStringTable(scroll ? "CHAT_LOG_MENU_TITLE_SCROLL" : "CHAT_LOG_MENU_TITLE");
	}
}
