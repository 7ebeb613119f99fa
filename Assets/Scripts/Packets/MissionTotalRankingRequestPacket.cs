/// <summary>
/// The same ranking request tagged MISSION_TOTAL_RANKING_REQ2, naming its argument mission_no and
/// sharing the reply type.
/// </summary>
[Packet(PacketType.MISSION_TOTAL_RANKING_REQ2, typeof(MissionTotalRankingResponsePacket))]
public class MissionTotalRankingRequestPacket : RequestPacket
{
	public int mission_no;

	public MissionTotalRankingRequestPacket()
	{
	}

	public MissionTotalRankingRequestPacket(int mission_no)
	{
		this.mission_no = mission_no;
	}
}
