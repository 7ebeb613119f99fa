/// <summary>
/// Definitions shared by the application's menus.
/// </summary>
public static class AppDefine
{
	/// <summary>
	/// Which mailbox a mail operation works on: received (RC) or sent (SD) mail of friends or of
	/// the guild.
	/// </summary>
	public enum MailMethod
	{
		FRIEND_RC,
		GUILD_RC,
		FRIEND_SD,
		GUILD_SD,
	}
}
