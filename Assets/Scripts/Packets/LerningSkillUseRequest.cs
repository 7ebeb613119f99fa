/// <summary>
/// Sets the enable flag of one learned skill item by skillitem_no; the reply's API result comes
/// back through GetResult.
/// </summary>
[Packet(PacketType.LERNING_SKILL_USE_REQ, typeof(LerningSkillUseResponse))]
public class LerningSkillUseRequest : RequestPacket
{
	public int skillitem_no;
	public bool enable;

	public LerningSkillUseRequest()
	{
	}

	public LerningSkillUseRequest(int skillitem_no, bool enable)
	{
		this.skillitem_no = skillitem_no;
		this.enable = enable;
	}
}

[Packet(PacketType.LERNING_SKILL_USE_RES)]
public class LerningSkillUseResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetResult()
	{
		return result;
	}
}
