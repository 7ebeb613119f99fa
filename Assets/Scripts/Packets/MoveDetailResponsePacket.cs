/*
 * Movement message: a seat number with a nullable position and rotation.
 */
using UnityEngine;

[Packet(PacketType.PACKET_TYPE_MOVE_DETAIL)]
public class MoveDetailResponsePacket : ResponsePacket
{
	public SeatNo inSeatNumber;
	public Vector3? inPos;
	public Vector3? inRot;
}
