/// <summary>
/// Uses a guild skill by number. The reply's result is read through GetApiResultInfo(), since there
/// is no implicit conversion.
/// </summary>
[Packet(PacketType.GUILD_SKILL_USE_REQ, typeof(GuildSkillUseResponse))]
public class GuildSkillUseRequest : RequestPacket
{
	public int skill_no;

	public GuildSkillUseRequest()
	{
	}

	public GuildSkillUseRequest(int skill_no)
	{
		this.skill_no = skill_no;
	}
}

[Packet(PacketType.GUILD_SKILL_USE_RES)]
public class GuildSkillUseResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResultInfo()
	{
		return result;
	}
}
