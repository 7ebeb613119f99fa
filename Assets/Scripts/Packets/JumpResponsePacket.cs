/// <summary>
/// Jump reply: integer x, y and z, seat number, and the two floats inInputH and inInputV.
/// </summary>
[Packet(PacketType.PACKET_TYPE_JUMP)]
public class JumpResponsePacket : ResponsePacket
{
	public int inX;
	public int inY;
	public int inZ;
	public SeatNo inSeatNumber;
	public float inInputH;
	public float inInputV;
}
