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
	/// <summary>The clears as the server API tasks read them.</summary>
	public DungeonClearInfo[] infoS { get { return dungeon_clear_list; } }

	public DungeonClearInfo[] dungeon_clear_list;
}
