/// <summary>
/// Carries no fields. Its reply lists per-slot house information as GuildRoomHouseSlotInfo entries.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_SLOT_INFO_REQ, typeof(GuildRoomHouseSlotInfoResponsePacket))]
public class GuildRoomHouseSlotInfoRequestPacket : RequestPacket
{
	public GuildRoomHouseSlotInfoRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_SLOT_INFO_RES)]
public class GuildRoomHouseSlotInfoResponsePacket : ResponsePacket
{
	public GuildRoomHouseSlotInfo[] house_slot_info;
}
