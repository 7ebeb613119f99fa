/// <summary>
/// League list entry request by season and rule type; the reply class declares no fields.
/// </summary>
[Packet(PacketType.LEAGUE_LIST_ENTRY_REQ, typeof(LeagueListEntryResponse))]
public class LeagueListEntryRequest : RequestPacket
{
	public int season;
	public int rule_type;

	public LeagueListEntryRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_LIST_ENTRY_RES)]
public class LeagueListEntryResponse : ResponsePacket
{
}
