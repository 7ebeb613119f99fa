/// <summary>
/// A reply-only packet holding a position, a seat number, a target position, a skill id and a flag
/// for whether a target was selected.
/// </summary>
[Packet(PacketType.PACKET_TYPE_ADJUSTMOVE)]
public class AdjustMoveResponsePacket : ResponsePacket
{
	public int inX;
	public int inY;
	public int inZ;
	public SeatNo inSeatNumber;
	public int inTargetX;
	public int inTargetY;
	public int inTargetZ;
	public int inSkillID;
	public bool targetPostSelected;
}
