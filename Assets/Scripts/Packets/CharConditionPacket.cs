/// <summary>
/// An incoming condition packet that holds a FieldPlayerControllerInfo.ConditionInfo and the seat
/// number it belongs to.
/// </summary>
[Packet(PacketType.PACKET_TYPE_CHRCOND)]
public class CharConditionPacket : ResponsePacket
{
	public FieldPlayerControllerInfo.ConditionInfo info;
	public SeatNo seatNo;
}
