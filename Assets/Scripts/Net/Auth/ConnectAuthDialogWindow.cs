/// <summary>
/// What the auth connection dialog keeps: the hosts the player added to try when the listed ones
/// fail ("host:port" each).
/// </summary>
public static class ConnectAuthDialogWindow
{
	public static string[] additional = new string[0];
}
