public static partial class NetUtil
{
	/// <summary>
	/// True when the player is on a world of its own (not visiting the world-wide WvW world),
	/// where the usual logout message applies.
	/// </summary>
	public static bool IsRegularUser(ServerInfo server)
	{
		return server != null && !ServerInfo.IsWvWServer(server.serverGroupNo);
	}
}
