/// <summary>
/// How a reply was received: the reply itself and its wire type. The reply data built from a
/// reply (OfficialPvPAppRecData, OPvPGetAffTableData ...) read the reply's own record through it.
/// </summary>
public class PacketReceiveInfo
{
	public readonly ResponsePacket packet;
	public readonly PacketType packetType;

	private PacketReceiveInfo(ResponsePacket packet)
	{
		this.packet = packet;
		packetType = packet != null ? packet.packetType : PacketType.NONE;
	}

	public static PacketReceiveInfo Of(ResponsePacket packet)
	{
		return new PacketReceiveInfo(packet);
	}
}
