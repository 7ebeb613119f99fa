/// <summary>
/// A REQ2 request that carries arg0, and its Packet attribute names no reply type, unlike
/// TotalPointRankingEventMyRankingDataRequest.
/// </summary>
[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_MY_RANKING_DATA_REQ2)]
public class TotalPointRankingEventMyRankingDataRequestPacket : RequestPacket
{
	public int arg0;

	public TotalPointRankingEventMyRankingDataRequestPacket()
	{
	}

	public TotalPointRankingEventMyRankingDataRequestPacket(int arg0)
	{
		this.arg0 = arg0;
	}
}
