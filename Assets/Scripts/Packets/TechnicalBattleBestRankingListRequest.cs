/// <summary>
/// Sends an int value with a flag and receives an array of TechnicalBattleBestRankingInfo in
/// ranking_list.
/// </summary>
[Packet(PacketType.TECHNICAL_BATTLE_BEST_RANKING_LIST_REQ, typeof(TechnicalBattleBestRankingListResponsePacket))]
public class TechnicalBattleBestRankingListRequest : RequestPacket
{
	public int value;
	public bool flag;

	/// <summary>
	/// Leaves value at 0 and flag false.
	/// </summary>
	public TechnicalBattleBestRankingListRequest()
	{
	}

	public TechnicalBattleBestRankingListRequest(int value, bool flag)
	{
		this.value = value;
		this.flag = flag;
	}
}

[Packet(PacketType.TECHNICAL_BATTLE_BEST_RANKING_LIST_RES)]
public class TechnicalBattleBestRankingListResponsePacket : ResponsePacket
{
	/// <summary>
	/// TechnicalBattleBestRankingListRequestPacket names this same reply type, so either request
	/// gets this shape back.
	/// </summary>
	public TechnicalBattleBestRankingInfo[] ranking_list;
}
