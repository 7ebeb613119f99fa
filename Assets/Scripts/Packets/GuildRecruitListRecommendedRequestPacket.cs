/// <summary>
/// A request with no fields of its own; the reply holds two
/// GuildRecruitListRespons.GuildRecruitInfo arrays, ret and infoS, each null until filled.
/// </summary>
[Packet(PacketType.GUILD_RECRUIT_LIST_RECOMMENDED_REQ, typeof(GuildRecruitListRecommendedRespons))]
public class GuildRecruitListRecommendedRequestPacket : RequestPacket
{
	public GuildRecruitListRecommendedRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_RECRUIT_LIST_RECOMMENDED_RES)]
public class GuildRecruitListRecommendedRespons : ResponsePacket
{
	public GuildRecruitListRespons.GuildRecruitInfo[] ret;
	public GuildRecruitListRespons.GuildRecruitInfo[] infoS;
}
