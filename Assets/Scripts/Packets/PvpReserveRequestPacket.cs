/// <summary>
/// A second reservation request under PVP_RESERVE_REQ2 that sends room_uid and reuses
/// PvpReserveResponsePacket.
/// </summary>
[Packet(PacketType.PVP_RESERVE_REQ2, typeof(PvpReserveResponsePacket))]
public class PvpReserveRequestPacket : RequestPacket
{
	public long room_uid;

	public PvpReserveRequestPacket()
	{
	}

	public PvpReserveRequestPacket(long room_uid)
	{
		this.room_uid = room_uid;
	}
}
