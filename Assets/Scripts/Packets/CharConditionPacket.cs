[Packet(PacketType.PACKET_TYPE_CHRCOND)]
public class CharConditionPacket : ResponsePacket
{
	public int info;
	public SeatNo seatNo;
}
