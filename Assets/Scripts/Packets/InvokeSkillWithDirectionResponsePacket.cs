/*
 * The same fields as the plain skill invocation reply, plus a targetPostSelected flag and a
 * direction vector.
 */
using UnityEngine;

[Packet(PacketType.PACKET_TYPE_INVOKESKILL_WITH_DIRECTION)]
public class InvokeSkillWithDirectionResponsePacket : ResponsePacket
{
	public Vector3 inPos;
	public SeatNo inSeatNumber;
	public int inSkillID;
	public Vector3 inTarget;
	public SkillAdjustStatus? adjust;
	public bool targetPostSelected;
	public Vector3 direction;
}
