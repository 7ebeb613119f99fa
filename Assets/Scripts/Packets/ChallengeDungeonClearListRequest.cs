/// <summary>
/// A request with no fields under CHALLENGE_DUNGEON_CLEAR_LIST_REQ. Its reply holds a
/// DungeonClearInfo array.
/// </summary>
[Packet(PacketType.CHALLENGE_DUNGEON_CLEAR_LIST_REQ, typeof(ChallengeDungeonClearListResponsePacket))]
public class ChallengeDungeonClearListRequest : RequestPacket
{
	public ChallengeDungeonClearListRequest()
	{
	}
}

[Packet(PacketType.CHALLENGE_DUNGEON_CLEAR_LIST_RES)]
public class ChallengeDungeonClearListResponsePacket : ResponsePacket
{
	public DungeonClearInfo[] dungeon_clear_info;
}
