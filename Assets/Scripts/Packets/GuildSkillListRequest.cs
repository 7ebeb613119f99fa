[Packet(PacketType.GUILD_SKILL_LIST_REQ, typeof(GuildSkillListResponse))]
public class GuildSkillListRequest : RequestPacket
{
	public GuildSkillListRequest()
	{
	}
}

[Packet(PacketType.GUILD_SKILL_LIST_RES)]
public class GuildSkillListResponse : ResponsePacket
{
	public GuildSkillInfo[] list;
}
