/// <summary>
/// A total-ranking request whose four constructors set growing prefixes of course, value1, value2
/// and flag, so any trailing field not passed stays 0 or false. For example, the two-argument form
/// leaves value2 at 0 and flag false. The response carries a PvpTotalRanking array.
/// </summary>
[Packet(PacketType.PVP_TOTAL_RANKING_REQ, typeof(PvpTotalRankingResponsePacket))]
public class PvpTotalRankingRequest : RequestPacket
{
	public PvpTotalRankingCorse course;
	public int value1;
	public int value2;
	public bool flag;

	public PvpTotalRankingRequest()
	{
	}

	public PvpTotalRankingRequest(PvpTotalRankingCorse course, int value1, int value2, bool flag)
	{
		this.course = course;
		this.value1 = value1;
		this.value2 = value2;
		this.flag = flag;
	}

	public PvpTotalRankingRequest(PvpTotalRankingCorse course, int value1, int value2)
	{
		this.course = course;
		this.value1 = value1;
		this.value2 = value2;
	}

	public PvpTotalRankingRequest(PvpTotalRankingCorse course, int value1)
	{
		this.course = course;
		this.value1 = value1;
	}

	public PvpTotalRankingRequest(PvpTotalRankingCorse course)
	{
		this.course = course;
	}
}

[Packet(PacketType.PVP_TOTAL_RANKING_RES)]
public class PvpTotalRankingResponsePacket : ResponsePacket
{
	public PvpTotalRanking[] data;
}
