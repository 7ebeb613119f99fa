/// <summary>
/// Guild skill request filled either by skill_no or by request_type, and each constructor leaves
/// the other field at 0. REQUEST_TYPE_ID declares no members. The reply exposes its API result as
/// api_result.
/// </summary>
[Packet(PacketType.LERNING_GUILD_SKILL_REQ, typeof(LerningGuildSkillRespons))]
public class LerningGuildSkillRequest : RequestPacket
{
	public enum REQUEST_TYPE_ID
	{
	}

	public int skill_no;
	public REQUEST_TYPE_ID request_type;

	public LerningGuildSkillRequest()
	{
	}

	public LerningGuildSkillRequest(int skill_no)
	{
		this.skill_no = skill_no;
	}

	public LerningGuildSkillRequest(REQUEST_TYPE_ID request_type)
	{
		this.request_type = request_type;
	}
}

[Packet(PacketType.LERNING_GUILD_SKILL_RES)]
public class LerningGuildSkillRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
