/// <summary>
/// Sends a tech id, a guild number and isLastWeek, and shares its reply type
/// TechnicalBattleGuildMemberListResponsePacket with TechnicalBattleGuildMemberListRequest.
/// </summary>
[Packet(PacketType.TECHNICAL_BATTLE_GUILD_MEMBER_REQ, typeof(TechnicalBattleGuildMemberListResponsePacket))]
public class TechnicalBattleGuildMemberRequestPacket : RequestPacket
{
	public int tech_id;
	public int guildNo;
	public bool isLastWeek;

	public TechnicalBattleGuildMemberRequestPacket()
	{
	}

	public TechnicalBattleGuildMemberRequestPacket(int tech_id, int guildNo, bool isLastWeek)
	{
		this.tech_id = tech_id;
		this.guildNo = guildNo;
		this.isLastWeek = isLastWeek;
	}
}
