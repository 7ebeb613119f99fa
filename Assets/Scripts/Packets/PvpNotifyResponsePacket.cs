/// <summary>
/// A response under PACKET_TYPE_PVP_NOTIFY that carries a single PvpNotifyType value.
/// </summary>
[Packet(PacketType.PACKET_TYPE_PVP_NOTIFY)]
public class PvpNotifyResponsePacket : ResponsePacket
{
	public PvpNotifyType type;
}
