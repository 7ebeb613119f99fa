/// <summary>
/// Asks for the mission clear list with no arguments; the reply carries MissionClearInfo entries in
/// data.
/// </summary>
[Packet(PacketType.MISSION_CLEAR_LIST_REQ, typeof(MissionClearListResponsePacket))]
public class MissionClearListRequest : RequestPacket
{
	public MissionClearListRequest()
	{
	}
}

[Packet(PacketType.MISSION_CLEAR_LIST_RES)]
public class MissionClearListResponsePacket : ResponsePacket
{
	public MissionClearInfo[] data;
}
