/// <summary>
/// Names of the game's point currencies as the wording data gives them.
/// </summary>
public static class GamePointManager
{
	/// <summary>Name of the guild point currency (wording key "GuildPoint").</summary>
	public static string GetGuildPointName()
	{
		return StringTable.GetStringTable("GuildPoint");
	}
}
