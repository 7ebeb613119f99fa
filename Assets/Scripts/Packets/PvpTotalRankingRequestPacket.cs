/// <summary>
/// A second ranking request under PVP_TOTAL_RANKING_REQ2 that reuses PvpTotalRankingResponsePacket.
/// Its constructors take prefixes of corse, touNo, featureNo and arg3 in that order, so omitted
/// trailing fields keep 0 or false, and the one-argument form sets only corse.
/// </summary>
[Packet(PacketType.PVP_TOTAL_RANKING_REQ2, typeof(PvpTotalRankingResponsePacket))]
public class PvpTotalRankingRequestPacket : RequestPacket
{
	public PvpTotalRankingCorse corse;
	public int touNo;
	public int featureNo;
	public bool arg3;

	public PvpTotalRankingRequestPacket()
	{
	}

	public PvpTotalRankingRequestPacket(PvpTotalRankingCorse corse, int touNo, int featureNo, bool arg3)
	{
		this.corse = corse;
		this.touNo = touNo;
		this.featureNo = featureNo;
		this.arg3 = arg3;
	}

	public PvpTotalRankingRequestPacket(PvpTotalRankingCorse corse, int touNo, int featureNo)
	{
		this.corse = corse;
		this.touNo = touNo;
		this.featureNo = featureNo;
	}

	public PvpTotalRankingRequestPacket(PvpTotalRankingCorse corse, int touNo)
	{
		this.corse = corse;
		this.touNo = touNo;
	}

	public PvpTotalRankingRequestPacket(PvpTotalRankingCorse corse)
	{
		this.corse = corse;
	}
}
