/// <summary>
/// A request carrying one roomId, with no response type named in its attribute.
/// </summary>
[Packet(PacketType.PVP_RESERVE_CANCEL_REQ)]
public class PvpReserveCancelRequest : RequestPacket
{
	public long roomId;

	public PvpReserveCancelRequest()
	{
	}

	public PvpReserveCancelRequest(long roomId)
	{
		this.roomId = roomId;
	}
}
