/// <summary>
/// Server message for one skill hit: seats, damage, HP percent, element numbers, and display and
/// critical flags.
/// </summary>
[Packet(PacketType.PACKET_TYPE_HITSKILL)]
public class HitSkillResponsePacket : ResponsePacket
{
	public SeatNo inHitSeatNumber;
	public SeatNo res_owner_seat_no;
	public int inHitHpPercent;
	public int inDamage;
	public byte atkElementNo;
	public byte defElementNo;
	public bool viewDamage;
	public bool criticaled;
}
