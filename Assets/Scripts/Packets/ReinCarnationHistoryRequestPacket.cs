/// <summary>
/// Parameterless history request; the paired reply returns an array of ReincarnationHistoryInfo in
/// infoS.
/// </summary>
[Packet(PacketType.REIN_CARNATION_HISTORY_REQ, typeof(ReinCarnationHistoryResponsePacket))]
public class ReinCarnationHistoryRequestPacket : RequestPacket
{
	public ReinCarnationHistoryRequestPacket()
	{
	}
}

[Packet(PacketType.REIN_CARNATION_HISTORY_RES)]
public class ReinCarnationHistoryResponsePacket : ResponsePacket
{
	public ReincarnationHistoryInfo[] infoS;
}
