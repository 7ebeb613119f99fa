/// <summary>
/// Carries no fields. Its reply lists house creation categories as ints.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_CREATE_CATEGORY_GET_REQ, typeof(GuildRoomHouseCreateCategoryGetResponsePacket))]
public class GuildRoomHouseCreateCategoryGetRequestPacket : RequestPacket
{
	public GuildRoomHouseCreateCategoryGetRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_CREATE_CATEGORY_GET_RES)]
public class GuildRoomHouseCreateCategoryGetResponsePacket : ResponsePacket
{
	public int[] category_list;
}
