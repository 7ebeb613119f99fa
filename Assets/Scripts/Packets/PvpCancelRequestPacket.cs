/// <summary>
/// A request carrying one room_uid, paired with a response whose getServerApiResult method returns
/// its result field unchanged, without any check.
/// </summary>
[Packet(PacketType.PVP_CANCEL_REQ, typeof(PvpCancelResponsePacket))]
public class PvpCancelRequestPacket : RequestPacket
{
	public long room_uid;

	public PvpCancelRequestPacket()
	{
	}

	public PvpCancelRequestPacket(long room_uid)
	{
		this.room_uid = room_uid;
	}
}

[Packet(PacketType.PVP_CANCEL_RES)]
public class PvpCancelResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult getServerApiResult()
	{
		return result;
	}
}
