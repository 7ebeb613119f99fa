/// <summary>
/// Reads guild application state. The request's nullable arg0 is null when built without arguments,
/// and the reply carries availability flags, guild numbers and nullable last results.
/// </summary>
[Packet(PacketType.GUILD_APPLICATION_GET_REQ, typeof(GuildApplicationGetRespons))]
public class GuildApplicationGetRequest : RequestPacket
{
	public int? arg0;

	public GuildApplicationGetRequest(int? arg0)
	{
		this.arg0 = arg0;
	}

	public GuildApplicationGetRequest()
	{
	}
}

[Packet(PacketType.GUILD_APPLICATION_GET_RES)]
public class GuildApplicationGetRespons : ResponsePacket
{
	public bool available;
	public int guildNo;
	public bool? lastResult;
	public bool enable;
	public int guild_no;
	public bool? last_result;
}
