/// <summary>
/// Sprite names of the guild battle (ASF) screens in the main atlas: the timer's start and finish
/// banners and the score window's selected and unselected row backgrounds.
/// </summary>
public static class UIParameter
{
	public const string ASF_GUILD_BATTLE_TIMER_START_FLASH_IMAGE_NAME = "asf_guild_battle_timer_start";
	public const string ASF_GUILD_BATTLE_TIMER_POINT_WINDOW_BUTTON = "asf_guild_battle_timer_point";
	public const string ASF_GUILD_BATTLE_SCORE_WINDOW_BUTTON_0 = "asf_guild_battle_score_button_0";
	public const string ASF_GUILD_BATTLE_SCORE_WINDOW_BUTTON_1 = "asf_guild_battle_score_button_1";
}
