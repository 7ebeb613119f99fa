/// <summary>
/// A request sending a roomId under PVP_FORCE_START_REQ. Its response exposes the result through
/// getServerApiResult, and PvpForceStartRequestPacket shares that response.
/// </summary>
[Packet(PacketType.PVP_FORCE_START_REQ, typeof(PvpForceStartResponsePacket))]
public class PvpForceStartRequest : RequestPacket
{
	public long roomId;

	public PvpForceStartRequest()
	{
	}

	public PvpForceStartRequest(long roomId)
	{
		this.roomId = roomId;
	}
}

[Packet(PacketType.PVP_FORCE_START_RES)]
public class PvpForceStartResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult getServerApiResult()
	{
		return result;
	}
}
