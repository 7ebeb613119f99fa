/// <summary>
/// Asks for a defense ranking by id with a bool flag. The reply holds the ranking list, a separate
/// myRankData entry and a best score. DefenseElementPacketData extends this reply with a data_no.
/// </summary>
[Packet(PacketType.DEFENSE_RANKING_REQ, typeof(DefenseRankingResponsePacket))]
public class DefenseRankingRequestPacket : RequestPacket
{
	public int defense_id;
	public bool arg1;

	public DefenseRankingRequestPacket()
	{
	}

	public DefenseRankingRequestPacket(int defense_id, bool arg1)
	{
		this.defense_id = defense_id;
		this.arg1 = arg1;
	}
}

[Packet(PacketType.DEFENSE_RANKING_RES)]
public class DefenseRankingResponsePacket : ResponsePacket
{
	public DefenseRanking[] dataS;
	public DefenseRanking myRankData;
	public int bestScore;
}
