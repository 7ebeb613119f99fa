/// <summary>
/// A room-detail request by roomId. Its response declares data as nullable, so readers must handle
/// a missing value.
/// </summary>
[Packet(PacketType.PVP_ROOM_DETAIL_REQ, typeof(PvpRoomDetailResponsePacket))]
public class PvpRoomDetailRequest : RequestPacket
{
	public long roomId;

	public PvpRoomDetailRequest()
	{
	}

	public PvpRoomDetailRequest(long roomId)
	{
		this.roomId = roomId;
	}
}

[Packet(PacketType.PVP_ROOM_DETAIL_RES)]
public class PvpRoomDetailResponsePacket : ResponsePacket
{
	public PvpRoomDetailInfo? data;
}
