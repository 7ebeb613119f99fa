/// <summary>
/// Deletes a guild by its long guild_no, which is 0 from the parameterless constructor. The reply
/// exposes its result code through api_result.
/// </summary>
[Packet(PacketType.GUILD_DELETE_REQ, typeof(GuildDeleteRespons))]
public class GuildDeleteRequest : RequestPacket
{
	public long guild_no;

	public GuildDeleteRequest(long guild_no)
	{
		this.guild_no = guild_no;
	}

	public GuildDeleteRequest()
	{
	}
}

[Packet(PacketType.GUILD_DELETE_RES)]
public class GuildDeleteRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
