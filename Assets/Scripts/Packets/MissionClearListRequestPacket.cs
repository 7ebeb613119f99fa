/// <summary>
/// The same argument-less request, tagged MISSION_CLEAR_LIST_REQ2, with the shared reply.
/// </summary>
[Packet(PacketType.MISSION_CLEAR_LIST_REQ2, typeof(MissionClearListResponsePacket))]
public class MissionClearListRequestPacket : RequestPacket
{
	public MissionClearListRequestPacket()
	{
	}
}
