/*
 * Position message: a seat number and a nullable Vector3 position.
 */
using UnityEngine;

[Packet(PacketType.PACKET_TYPE_MOVE_POS)]
public class MovePosResponsePacket : ResponsePacket
{
	public SeatNo inSeatNumber;
	public Vector3? pos;
}
