/// <summary>
/// A second request type, under the REQ2 packet type, that carries arg0 and isLastWeek and names
/// the same reply as TechnicalBattleBestRankingListRequest.
/// </summary>
[Packet(PacketType.TECHNICAL_BATTLE_BEST_RANKING_LIST_REQ2, typeof(TechnicalBattleBestRankingListResponsePacket))]
public class TechnicalBattleBestRankingListRequestPacket : RequestPacket
{
	public int arg0;
	public bool isLastWeek;

	public TechnicalBattleBestRankingListRequestPacket()
	{
	}

	public TechnicalBattleBestRankingListRequestPacket(int arg0, bool isLastWeek)
	{
		this.arg0 = arg0;
		this.isLastWeek = isLastWeek;
	}
}
