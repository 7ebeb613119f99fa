/// <summary>
/// Request carrying a short reinItemCount, paired by its attribute with a reply that holds only a
/// ServerApiResult.
/// </summary>
[Packet(PacketType.REIN_CARNATION_EXEC_REQ, typeof(ReinCarnationExecResponsePacket))]
public class ReinCarnationExecRequestPacket : RequestPacket
{
	public short reinItemCount;

	public ReinCarnationExecRequestPacket()
	{
	}

	public ReinCarnationExecRequestPacket(short reinItemCount)
	{
		this.reinItemCount = reinItemCount;
	}
}

[Packet(PacketType.REIN_CARNATION_EXEC_RES)]
public class ReinCarnationExecResponsePacket : ResponsePacket
{
	public ServerApiResult result;
}
