/// <summary>
/// Request that sends a long roomUid with a bool relief flag; the paired reply has no fields.
/// </summary>
[Packet(PacketType.RELIEF_SETINGS_REQ, typeof(ReliefSetingsResponsePacket))]
public class ReliefSetingsRequestPacket : RequestPacket
{
	public long roomUid;
	public bool relief;

	public ReliefSetingsRequestPacket()
	{
	}

	public ReliefSetingsRequestPacket(long roomUid, bool relief)
	{
		this.roomUid = roomUid;
		this.relief = relief;
	}
}

[Packet(PacketType.RELIEF_SETINGS_RES)]
public class ReliefSetingsResponsePacket : ResponsePacket
{
}
