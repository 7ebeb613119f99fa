/// <summary>
/// Direction-only movement message: seat number, an int Y rotation and two flags.
/// </summary>
[Packet(PacketType.PACKET_TYPE_MOVE_DIR_Y)]
public class MoveDirResponsePacket : ResponsePacket
{
	public SeatNo inSeatNumber;
	public int inRotY;
	public bool force_prefer;
	public bool ignore_range;
}
