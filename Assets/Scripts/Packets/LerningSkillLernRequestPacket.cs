/// <summary>
/// Learns the skill item skillitem_no; the reply holds one API result, returned by GetResult.
/// </summary>
[Packet(PacketType.LERNING_SKILL_LERN_REQ, typeof(LerningSkillLernResponsePacket))]
public class LerningSkillLernRequestPacket : RequestPacket
{
	public int skillitem_no;

	public LerningSkillLernRequestPacket()
	{
	}

	public LerningSkillLernRequestPacket(int skillitem_no)
	{
		this.skillitem_no = skillitem_no;
	}
}

[Packet(PacketType.LERNING_SKILL_LERN_RES)]
public class LerningSkillLernResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetResult()
	{
		return result;
	}
}
