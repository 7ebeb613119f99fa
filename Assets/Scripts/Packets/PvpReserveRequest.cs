/// <summary>
/// A reservation request by roomId whose response returns a ServerApiResult through
/// getServerApiResult, plus an int, deplicateEntryCharacterNo. PvpReserveRequestPacket shares this
/// response.
/// </summary>
[Packet(PacketType.PVP_RESERVE_REQ, typeof(PvpReserveResponsePacket))]
public class PvpReserveRequest : RequestPacket
{
	public long roomId;

	public PvpReserveRequest()
	{
	}

	public PvpReserveRequest(long roomId)
	{
		this.roomId = roomId;
	}
}

[Packet(PacketType.PVP_RESERVE_RES)]
public class PvpReserveResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public int deplicateEntryCharacterNo;

	public ServerApiResult getServerApiResult()
	{
		return result;
	}
}
