/// <summary>
/// Reply carrying long-time skill info entries for one seat number.
/// </summary>
[Packet(PacketType.PACKET_TYPE_LONGTIMESKILLINFO)]
public class LongTimeSkillInfoPacket : ResponsePacket
{
	public FieldPlayerControllerInfo.LongTimeSkillInfo[] dataS;
	public SeatNo seatNo;
}
