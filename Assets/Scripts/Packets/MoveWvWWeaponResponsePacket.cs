/*
 * Weapon movement for a mob seat; unlike the other movement messages, its position is not
 * nullable.
 */
using UnityEngine;

[Packet(PacketType.PACKET__MOVE_LIGHT_WVW_WEAPON)]
public class MoveWvWWeaponResponsePacket : ResponsePacket
{
	public SeatNo mobSeatNumber;
	public Vector3 inPos;
	public int inRotX;
	public int inRotY;
}
