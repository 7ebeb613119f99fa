/// <summary>
/// Carries no fields. Its reply lists ranking rows, each with rank, character number, character
/// name and an inspection value.
/// </summary>
[Packet(PacketType.INSPECTION_RANKING_BOARD_ORDER_REQ, typeof(InspectionRankingBoardOrderResponsePacket))]
public class InspectionRankingBoardOrderRequestPacket : RequestPacket
{
	public InspectionRankingBoardOrderRequestPacket()
	{
	}
}

[Packet(PacketType.INSPECTION_RANKING_BOARD_ORDER_RES)]
public class InspectionRankingBoardOrderResponsePacket : ResponsePacket
{
	public class RankingData
	{
		public int rank;
		public int characterNo;
		public string characterName;
		public int inspection;
	}

	public InspectionRankingBoardOrderResponsePacket.RankingData[] list;
}
