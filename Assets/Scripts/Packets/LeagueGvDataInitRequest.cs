/// <summary>
/// Initializes GV league data for a season; its reply class declares no fields of its own.
/// </summary>
[Packet(PacketType.LEAGUE_GV_DATA_INIT_REQ, typeof(LeagueGvDataInitResponse))]
public class LeagueGvDataInitRequest : RequestPacket
{
	public int season;

	public LeagueGvDataInitRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_GV_DATA_INIT_RES)]
public class LeagueGvDataInitResponse : ResponsePacket
{
}
