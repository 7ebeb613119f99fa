/// <summary>
/// Sends an unsigned ranking event number and receives a result code with an InfoData block of
/// damage rate, ranking points and the point reward.
/// </summary>
[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_RESULT_REQ, typeof(TotalPointRankingEventResultResponsePacket))]
public class TotalPointRankingEventResultRequestPacket : RequestPacket
{
	public uint rankingEventNo;

	public TotalPointRankingEventResultRequestPacket(uint rankingEventNo)
	{
		this.rankingEventNo = rankingEventNo;
	}

	public TotalPointRankingEventResultRequestPacket()
	{
	}
}

[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_RESULT_RES)]
public class TotalPointRankingEventResultResponsePacket : ResponsePacket
{
	/// <summary>
	/// InfoData is a class, so info can be null, and when it is filled an unset isPointRewardGet
	/// reads false and each unset point field reads 0.
	/// </summary>
	public class InfoData
	{
		public float damageRate;
		public int rankingPoint;
		public int addRankingPoint;
		public int totalRankingPoint;
		public bool isPointRewardGet;
		public int pointRewardShopCoin;
		/// <summary>Items given with the point reward (id 0: none).</summary>
		public RewardItem[] pointRewardItemS;
	}

	/// <summary>cnt of the item id.</summary>
	public struct RewardItem
	{
		/// <summary>
		/// RewardItem is a struct, so an element that was never set reads as id 0 and cnt 0.
		/// </summary>
		public int id;
		public int cnt;
	}

	public ServerApiResult result;
	public InfoData info;
}
