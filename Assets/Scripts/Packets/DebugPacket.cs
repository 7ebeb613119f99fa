/// <summary>
/// Debug requests of the server API tasks.
/// </summary>
public static class DebugPacket
{
	/// <summary>The server clock; the reply's first word is the Unix time in seconds.</summary>
	public static CommandRequestPacket ServerTimeGet(ServerApiCallTask task)
	{
		return ServerApiCommand.Create("server.time.get");
	}
}
