/// <summary>
/// Resets learned skills with a request that has no parameters; the reply holds one API result,
/// returned by GetResult.
/// </summary>
[Packet(PacketType.LERNING_SKILL_RESET_REQ, typeof(LerningSkillResetResponsePacket))]
public class LerningSkillResetRequestPacket : RequestPacket
{
	public LerningSkillResetRequestPacket()
	{
	}
}

[Packet(PacketType.LERNING_SKILL_RESET_RES)]
public class LerningSkillResetResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetResult()
	{
		return result;
	}
}
