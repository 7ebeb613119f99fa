/// <summary>
/// A furniture selection request holding one long, with no reply type named in its attribute.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FIRNITURE_SEL_REQ)]
public class GuildRoomFirnitureSelRequestPacket : RequestPacket
{
	public long arg0;

	public GuildRoomFirnitureSelRequestPacket()
	{
	}

	public GuildRoomFirnitureSelRequestPacket(long arg0)
	{
		this.arg0 = arg0;
	}
}
