/// <summary>
/// A request for a room's player details by roomId, answered with an array of PvpRoomPalyerInfo
/// entries. The parameterless constructor leaves roomId at 0.
/// </summary>
[Packet(PacketType.PVP_ROOM_PLAYER_DETAIL_REQ, typeof(PvpRoomPlayerDetailResponsePacket))]
public class PvpRoomPlayerDetailRequest : RequestPacket
{
	public long roomId;

	public PvpRoomPlayerDetailRequest()
	{
	}

	public PvpRoomPlayerDetailRequest(long roomId)
	{
		this.roomId = roomId;
	}
}

[Packet(PacketType.PVP_ROOM_PLAYER_DETAIL_RES)]
public class PvpRoomPlayerDetailResponsePacket : ResponsePacket
{
	public PvpRoomPalyerInfo[] data;
}
