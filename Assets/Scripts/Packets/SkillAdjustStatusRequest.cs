/// <summary>
/// Parameterless request whose reply is bound to PACKET_SKILL_STATUS_INFO and carries
/// SkillAdjustStatus entries in infoS.
/// </summary>
[Packet(PacketType.SKILL_ADJUST_STATUS_REQ, typeof(SkillAdjustStatusResponse))]
public class SkillAdjustStatusRequest : RequestPacket
{
	public SkillAdjustStatusRequest()
	{
	}
}

[Packet(PacketType.PACKET_SKILL_STATUS_INFO)]
public class SkillAdjustStatusResponse : ResponsePacket
{
	public SkillAdjustStatus[] infoS;
}
