/// <summary>
/// Server message carrying the old and the current inspection values.
/// </summary>
[Packet(PacketType.PACKET_TYPE_INSPECTION_NOTIFY)]
public class InspectionNotifyResponsePacket : ResponsePacket
{
	public int oldInspection;
	public int nowInspection;
}
