/*
 * Skill invocation reply: caster position, seat number, skill id, target point and an optional
 * adjust status.
 */
using UnityEngine;

[Packet(PacketType.PACKET_TYPE_INVOKESKILL)]
public class InvokeSkillResponsePacket : ResponsePacket
{
	public Vector3 inPos;
	public SeatNo inSeatNumber;
	public int inSkillID;
	public Vector3 inTarget;
	public SkillAdjustStatus? adjust;
}
