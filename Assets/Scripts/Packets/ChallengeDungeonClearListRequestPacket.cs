/// <summary>
/// A request with no fields under CHALLENGE_DUNGEON_CLEAR_LIST_REQ2 that expects the same reply
/// type.
/// </summary>
[Packet(PacketType.CHALLENGE_DUNGEON_CLEAR_LIST_REQ2, typeof(ChallengeDungeonClearListResponsePacket))]
public class ChallengeDungeonClearListRequestPacket : RequestPacket
{
	public ChallengeDungeonClearListRequestPacket()
	{
	}
}
