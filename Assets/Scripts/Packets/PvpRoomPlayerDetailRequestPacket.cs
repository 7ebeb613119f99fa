/// <summary>
/// A second player-detail request under PVP_ROOM_PLAYER_DETAIL_REQ2 that sends one long arg0 and
/// reuses the same response.
/// </summary>
[Packet(PacketType.PVP_ROOM_PLAYER_DETAIL_REQ2, typeof(PvpRoomPlayerDetailResponsePacket))]
public class PvpRoomPlayerDetailRequestPacket : RequestPacket
{
	public long arg0;

	public PvpRoomPlayerDetailRequestPacket()
	{
	}

	public PvpRoomPlayerDetailRequestPacket(long arg0)
	{
		this.arg0 = arg0;
	}
}
