/// <summary>
/// Asks for per-character ranking detail of one defense by sending its id, a bool flag and a data
/// number. The one-argument constructor leaves the flag false and data_no 0. The reply is a
/// DefenseRanking.CharaInfo array.
/// </summary>
[Packet(PacketType.DEFENSE_RANKING_DETAIL_REQ, typeof(DefenseRankingDetailResponsePacket))]
public class DefenseRankingDetailRequestPacket : RequestPacket
{
	public int defense_id;
	public bool arg1;
	public int data_no;

	public DefenseRankingDetailRequestPacket()
	{
	}

	public DefenseRankingDetailRequestPacket(int defense_id, bool arg1, int data_no)
	{
		this.defense_id = defense_id;
		this.arg1 = arg1;
		this.data_no = data_no;
	}

	public DefenseRankingDetailRequestPacket(int defense_id)
	{
		this.defense_id = defense_id;
	}
}

[Packet(PacketType.DEFENSE_RANKING_DETAIL_RES)]
public class DefenseRankingDetailResponsePacket : ResponsePacket
{
	public DefenseRanking.CharaInfo[] dataS;
}
