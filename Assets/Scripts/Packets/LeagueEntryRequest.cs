/// <summary>
/// League entry request; the int constructor sets only arg0, so season and rule_type stay 0. The
/// reply returns an API result and waitDuration_sec.
/// </summary>
[Packet(PacketType.LEAGUE_ENTRY_REQ, typeof(LeagueEntryResponse))]
public class LeagueEntryRequest : RequestPacket
{
	public int season;
	public int rule_type;
	public int arg0;

	public LeagueEntryRequest(int arg0)
	{
		this.arg0 = arg0;
	}

	public LeagueEntryRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_ENTRY_RES)]
public class LeagueEntryResponse : ResponsePacket
{
	public ServerApiResult result;
	public int waitDuration_sec;

	public LeagueEntryResponse()
	{
	}
}
