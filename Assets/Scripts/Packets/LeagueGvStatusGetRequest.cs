/// <summary>
/// GV status request; the int constructor sets only arg0, so season and rule_type stay 0. The reply
/// returns month_point.
/// </summary>
[Packet(PacketType.LEAGUE_GV_STATUS_GET_REQ, typeof(LeagueGvStatusGetResponse))]
public class LeagueGvStatusGetRequest : RequestPacket
{
	public int season;
	public int rule_type;
	public int arg0;

	public LeagueGvStatusGetRequest(int arg0)
	{
		this.arg0 = arg0;
	}

	public LeagueGvStatusGetRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_GV_STATUS_GET_RES)]
public class LeagueGvStatusGetResponse : ResponsePacket
{
	public int month_point;
}
