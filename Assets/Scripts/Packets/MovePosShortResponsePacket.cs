/*
 * Like MovePosResponsePacket, plus the force_prefer and ignore_range flags.
 */
using UnityEngine;

[Packet(PacketType.PACKET_TYPE_MOVE_POS_SHORT)]
public class MovePosShortResponsePacket : ResponsePacket
{
	public SeatNo inSeatNumber;
	public Vector3? pos;
	public bool force_prefer;
	public bool ignore_range;
}
