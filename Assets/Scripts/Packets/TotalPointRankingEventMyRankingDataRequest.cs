/// <summary>
/// Sends an unsigned dataRange and receives an array of TotalPointRankingEventRanking in dataS, the
/// same element type that TotalPointRankingEventRankingResponse uses.
/// </summary>
[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_MY_RANKING_DATA_REQ, typeof(TotalPointRankingEventMyRankingDataResponse))]
public class TotalPointRankingEventMyRankingDataRequest : RequestPacket
{
	public uint dataRange;

	/// <summary>
	/// Leaves dataRange at 0.
	/// </summary>
	public TotalPointRankingEventMyRankingDataRequest()
	{
	}

	public TotalPointRankingEventMyRankingDataRequest(uint dataRange)
	{
		this.dataRange = dataRange;
	}
}

[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_MY_RANKING_DATA_RES)]
public class TotalPointRankingEventMyRankingDataResponse : ResponsePacket
{
	public TotalPointRankingEventRanking[] dataS;
}
