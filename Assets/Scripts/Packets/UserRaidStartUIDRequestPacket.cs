/// <summary>
/// A REQ2 request with no fields, whose Packet attribute names no reply type.
/// </summary>
[Packet(PacketType.USER_RAID_START_UID_REQ2)]
public class UserRaidStartUIDRequestPacket : RequestPacket
{
	public UserRaidStartUIDRequestPacket()
	{
	}
}
