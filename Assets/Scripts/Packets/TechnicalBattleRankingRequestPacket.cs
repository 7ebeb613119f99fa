/// <summary>
/// Sends a tech id with isLastWeek and receives three ranking arrays (single, multi and guild) in
/// one reply.
/// </summary>
[Packet(PacketType.TECHNICAL_BATTLE_RANKING_REQ, typeof(TechnicalBattleRankingResponsePacket))]
public class TechnicalBattleRankingRequestPacket : RequestPacket
{
	public int tech_id;
	public bool isLastWeek;

	/// <summary>
	/// Leaves tech_id at 0 and isLastWeek false.
	/// </summary>
	public TechnicalBattleRankingRequestPacket()
	{
	}

	public TechnicalBattleRankingRequestPacket(int tech_id, bool isLastWeek)
	{
		this.tech_id = tech_id;
		this.isLastWeek = isLastWeek;
	}
}

[Packet(PacketType.TECHNICAL_BATTLE_RANKING_RES)]
public class TechnicalBattleRankingResponsePacket : ResponsePacket
{
	/// <summary>
	/// The three lists are separate fields, each with its own element type, so one can be filled
	/// while another is empty or null.
	/// </summary>
	public TechnicalBattleRankingSingle[] single_ranking_list;
	public TechnicalBattleRankingMulti[] multi_ranking_list;
	public TechnicalBattleRankingGuild[] guild_ranking_list;
}
