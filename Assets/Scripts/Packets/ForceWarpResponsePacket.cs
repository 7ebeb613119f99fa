/*
 * Notice with a seat number and an optional position, which is null when no position is given.
 */
using UnityEngine;

[Packet(PacketType.PACKET_TYPE_FORCE_WARP)]
public class ForceWarpResponsePacket : ResponsePacket
{
	public SeatNo inSeatNumber;
	public Vector3? inPos;
}
