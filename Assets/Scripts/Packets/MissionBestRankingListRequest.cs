/// <summary>
/// Asks for a mission best-ranking list for one int value; the reply holds MissionBestRankingInfo
/// entries in data.
/// </summary>
[Packet(PacketType.MISSION_BEST_RANKING_LIST_REQ, typeof(MissionBestRankingListResponsePacket))]
public class MissionBestRankingListRequest : RequestPacket
{
	public int value;

	public MissionBestRankingListRequest()
	{
	}

	public MissionBestRankingListRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.MISSION_BEST_RANKING_LIST_RES)]
public class MissionBestRankingListResponsePacket : ResponsePacket
{
	public MissionBestRankingInfo[] data;
}
