/// <summary>
/// What the client remembers of the last server answers between windows.
/// </summary>
public static class CacheData
{
	/// <summary>Name of the player the last user request returned.</summary>
	public static string lastPlayerName;
	/// <summary>Icon of that player.</summary>
	public static int lastPlayerIcon;
}
