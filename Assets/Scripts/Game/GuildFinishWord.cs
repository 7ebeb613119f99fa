/// <summary>Title of the window that tells a guild garage withdrawal went through.</summary>
public static class GuildFinishWord
{
	public const string WindowTitle = "出庫しました\n";
}
