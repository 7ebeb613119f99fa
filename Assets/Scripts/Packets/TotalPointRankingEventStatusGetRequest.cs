/// <summary>
/// Sends three unsigned event numbers and receives an event id, a ranking point and rank, and two
/// counters, each with its own maximum.
/// </summary>
[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_STATUS_GET_REQ, typeof(TotalPointRankingEventStatusGetResponse))]
public class TotalPointRankingEventStatusGetRequest : RequestPacket
{
	public uint gameEventNo;
	public uint rankingEventNo;
	public uint gameEventGroupNo;

	public TotalPointRankingEventStatusGetRequest(uint gameEventNo, uint rankingEventNo, uint gameEventGroupNo)
	{
		this.gameEventNo = gameEventNo;
		this.rankingEventNo = rankingEventNo;
		this.gameEventGroupNo = gameEventGroupNo;
	}

	/// <summary>
	/// Leaves all three event numbers at 0.
	/// </summary>
	public TotalPointRankingEventStatusGetRequest()
	{
	}
}

[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_STATUS_GET_RES)]
public class TotalPointRankingEventStatusGetResponse : ResponsePacket
{
	public int event_id;
	public int ranking_point;
	/// <summary>
	/// Each count and its maximum are separate ints, set exactly as received.
	/// </summary>
	public int item_use_count_max;
	public int item_use_count;
	public int stamina;
	public int stamina_max;
	public int ranking_rank;
}
