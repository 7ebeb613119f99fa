/// <summary>
/// GV entry ready request with season, player_client_type and etcClient. The reply gives wait
/// numbers, rank, character info and entryStartMinNum, but has no API result field.
/// </summary>
[Packet(PacketType.LEAGUE_GV_ENTRY_READY_REQ, typeof(LeagueGvEntryReadyResponse))]
public class LeagueGvEntryReadyRequest : RequestPacket
{
	public int season;
	public int player_client_type;
	public int etcClient;

	public LeagueGvEntryReadyRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_GV_ENTRY_READY_RES)]
public class LeagueGvEntryReadyResponse : ResponsePacket
{
	public int waitNum;
	public int waitMax;
	public int rank;
	public LeagueGvEntryReadyChrInfo[] chrInfoS;
	public int entryStartMinNum;
}
