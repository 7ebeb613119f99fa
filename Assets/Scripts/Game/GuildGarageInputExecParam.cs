/// <summary>Title and OK button texts of the guild garage count window, for depositing and for withdrawing.</summary>
public static class GuildGarageInputExecParam
{
	public const string WindowTitle = "入庫";
	public const string OkButtonText = "入庫する";
	public const string DrawerWindowTitle = "出庫";
	public const string DrawerOkButtonText = "出庫する";
}
