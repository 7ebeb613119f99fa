/*
 * Movement message with seat, nullable position, int X and Y rotations and two flags.
 */
using UnityEngine;

[Packet(PacketType.PACKET_TYPE_MOVE_LIGHT)]
public class MoveLightResponsePacket : ResponsePacket
{
	public SeatNo inSeatNumber;
	public Vector3? inPos;
	public int inRotX;
	public int inRotY;
	public bool force_prefer;
	public bool ignore_range;
}
