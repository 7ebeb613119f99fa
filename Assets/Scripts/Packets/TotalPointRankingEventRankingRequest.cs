/// <summary>
/// Sends either three event numbers or a paging window made of startIndex and dataCount, and
/// receives an array of TotalPointRankingEventRanking.
/// </summary>
[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_RANKING_REQ, typeof(TotalPointRankingEventRankingResponse))]
public class TotalPointRankingEventRankingRequest : RequestPacket
{
	public uint gameEventNo;
	public uint rankingEventNo;
	public uint gameEventGroupNo;
	public int startIndex;
	public int dataCount;

	public TotalPointRankingEventRankingRequest()
	{
	}

	/// <summary>
	/// Sets only the three event numbers, so startIndex and dataCount stay 0.
	/// </summary>
	public TotalPointRankingEventRankingRequest(uint gameEventNo, uint rankingEventNo, uint gameEventGroupNo)
	{
		this.gameEventNo = gameEventNo;
		this.rankingEventNo = rankingEventNo;
		this.gameEventGroupNo = gameEventGroupNo;
	}

	/// <summary>
	/// Sets only the paging pair, so new TotalPointRankingEventRankingRequest(20, 10) sends
	/// startIndex 20 and dataCount 10, with all three event numbers left at 0.
	/// </summary>
	public TotalPointRankingEventRankingRequest(int startIndex, int dataCount)
	{
		this.startIndex = startIndex;
		this.dataCount = dataCount;
	}
}

[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_RANKING_RES)]
public class TotalPointRankingEventRankingResponse : ResponsePacket
{
	public TotalPointRankingEventRanking[] dataS;
}
