/// <summary>
/// Same list under MISSION_BEST_RANKING_LIST_REQ2, with the argument named arg0 and the reply type
/// shared.
/// </summary>
[Packet(PacketType.MISSION_BEST_RANKING_LIST_REQ2, typeof(MissionBestRankingListResponsePacket))]
public class MissionBestRankingListRequestPacket : RequestPacket
{
	public int arg0;

	public MissionBestRankingListRequestPacket()
	{
	}

	public MissionBestRankingListRequestPacket(int arg0)
	{
		this.arg0 = arg0;
	}
}
