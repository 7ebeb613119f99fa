/// <summary>
/// A second room-detail request under PVP_ROOM_DETAIL_REQ2 that sends room_uid and reuses
/// PvpRoomDetailResponsePacket.
/// </summary>
[Packet(PacketType.PVP_ROOM_DETAIL_REQ2, typeof(PvpRoomDetailResponsePacket))]
public class PvpRoomDetailRequestPacket : RequestPacket
{
	public long room_uid;

	public PvpRoomDetailRequestPacket()
	{
	}

	public PvpRoomDetailRequestPacket(long room_uid)
	{
		this.room_uid = room_uid;
	}
}
