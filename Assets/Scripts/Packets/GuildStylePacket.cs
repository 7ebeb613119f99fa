/// <summary>
/// Guild style requests of the server API tasks.
/// </summary>
public static class GuildStylePacket
{
	public static RequestPacket GuildStyleUse(ServerApiCallTask task)
	{
		return new GuildStyleUseRequest();
	}

	public static RequestPacket GuildStyleList(ServerApiCallTask task)
	{
		return new GuildStyleListRequest();
	}
}
