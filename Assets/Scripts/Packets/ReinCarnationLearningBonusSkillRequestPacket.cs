/// <summary>
/// Parameterless request whose reply holds a ServerApiResult together with learningSkillItemNoS, an
/// array of skill item numbers.
/// </summary>
[Packet(PacketType.REIN_CARNATION_LEARNING_BONUS_SKILL_REQ, typeof(ReinCarnationLearningBonusSkillResponsePacket))]
public class ReinCarnationLearningBonusSkillRequestPacket : RequestPacket
{
	public ReinCarnationLearningBonusSkillRequestPacket()
	{
	}
}

[Packet(PacketType.REIN_CARNATION_LEARNING_BONUS_SKILL_RES)]
public class ReinCarnationLearningBonusSkillResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public int[] learningSkillItemNoS;
}
