/// <summary>
/// Sends one int, which is 0 with the empty constructor. The reply carries rank, guild name and
/// point.
/// </summary>
[Packet(PacketType.INSPECTION_RANKING_BOARD_MY_RANK_REQ, typeof(InspectionRankingBoardMyRankResponsePacket))]
public class InspectionRankingBoardMyRankRequestPacket : RequestPacket
{
	public int value;

	public InspectionRankingBoardMyRankRequestPacket()
	{
	}

	public InspectionRankingBoardMyRankRequestPacket(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.INSPECTION_RANKING_BOARD_MY_RANK_RES)]
public class InspectionRankingBoardMyRankResponsePacket : ResponsePacket
{
	public int rank;
	public string guildName;
	public int point;
}
