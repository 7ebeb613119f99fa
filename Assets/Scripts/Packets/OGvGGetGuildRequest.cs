/// <summary>
/// Request carrying a single int value; its reply holds only one OfficialPvpTeamdata in info, with
/// no result code.
/// </summary>
[Packet(PacketType.O_GV_G_GET_GUILD_REQ, typeof(OGvGGetGuildResponse))]
public class OGvGGetGuildRequest : RequestPacket
{
	public int value;

	public OGvGGetGuildRequest()
	{
	}

	public OGvGGetGuildRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.O_GV_G_GET_GUILD_RES)]
public class OGvGGetGuildResponse : ResponsePacket
{
	public OfficialPvpTeamdata info;
}
