/// <summary>
/// Asks for a mission's total ranking by one int value; the reply splits it into separate single,
/// guild and party result arrays.
/// </summary>
[Packet(PacketType.MISSION_TOTAL_RANKING_REQ, typeof(MissionTotalRankingResponsePacket))]
public class MissionTotalRankingRequest : RequestPacket
{
	public int value;

	public MissionTotalRankingRequest()
	{
	}

	public MissionTotalRankingRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.MISSION_TOTAL_RANKING_RES)]
public class MissionTotalRankingResponsePacket : ResponsePacket
{
	public MissionTotalRankingSingle[] singleResult;
	public MissionTotalRankingGuild[] guildResult;
	public MissionTotalRankingParty[] partyResult;
}
