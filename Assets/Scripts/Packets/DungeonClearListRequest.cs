[Packet(PacketType.DUNGEON_CLEAR_LIST_REQ, typeof(DungeonClearListResponsePacket))]
public class DungeonClearListRequest : RequestPacket
{
	public DungeonClearListRequest()
	{
	}
}

[Packet(PacketType.DUNGEON_CLEAR_LIST_RES)]
public class DungeonClearListResponsePacket : ResponsePacket
{
	public DungeonClearInfo[] dungeon_clear_list;
}
