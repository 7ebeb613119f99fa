/// <summary>
/// Parameterless check request for REIN_CARNATION_CHANGE_CHECK_BONUS_SKILL. The attribute names its
/// reply type, whose only content is a ServerApiResult.
/// </summary>
[Packet(PacketType.REIN_CARNATION_CHANGE_CHECK_BONUS_SKILL_REQ, typeof(ReinCarnationChangeCheckBonusSkillResponsePacket))]
public class ReinCarnationChangeCheckBonusSkillRequestPacket : RequestPacket
{
	public ReinCarnationChangeCheckBonusSkillRequestPacket()
	{
	}
}

[Packet(PacketType.REIN_CARNATION_CHANGE_CHECK_BONUS_SKILL_RES)]
public class ReinCarnationChangeCheckBonusSkillResponsePacket : ResponsePacket
{
	public ServerApiResult result;
}
