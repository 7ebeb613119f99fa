/// <summary>
/// Carries base and job experience gains, each with a plus amount, along with a level and a flagged
/// seat.
/// </summary>
[Packet(PacketType.PACKET_TYPE_EXP)]
public class ExpResponsePacket : ResponsePacket
{
	public bool inIsMobSeatNumber;
	public SeatNo inMobSeatNumber;
	public int inGotExp;
	public int inGotExpPlus;
	public int inGotJobExp;
	public int inGotJobExpPlus;
	public short inLevel;
}
