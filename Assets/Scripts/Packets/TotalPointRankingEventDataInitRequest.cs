/// <summary>
/// Sends an unsigned game event number and receives a ServerApiResult.
/// </summary>
[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_DATA_INIT_REQ, typeof(TotalPointRankingEventDataInitResponse))]
public class TotalPointRankingEventDataInitRequest : RequestPacket
{
	public uint gameEventNo;

	public TotalPointRankingEventDataInitRequest(uint gameEventNo)
	{
		this.gameEventNo = gameEventNo;
	}

	/// <summary>
	/// Leaves gameEventNo at 0.
	/// </summary>
	public TotalPointRankingEventDataInitRequest()
	{
	}
}

[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_DATA_INIT_RES)]
public class TotalPointRankingEventDataInitResponse : ResponsePacket
{
	public ServerApiResult result;
}
