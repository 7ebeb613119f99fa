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
	/// <summary>The list as the server API tasks read it.</summary>
	public GuildSkillInfo[] infoS { get { return list ?? new GuildSkillInfo[0]; } }

	public GuildSkillInfo[] list;
}
