/// <summary>
/// Reply carrying a position and a rotation as six ints, plus a SeatNo.
/// </summary>
[Packet(PacketType.PACKET_TYPE_ROLLING)]
public class RollingResponsePacket : ResponsePacket
{
	public int inX;
	public int inY;
	public int inZ;
	public int inRotationX;
	public int inRotationY;
	public int inRotationZ;
	public SeatNo inSeatNumber;
}
