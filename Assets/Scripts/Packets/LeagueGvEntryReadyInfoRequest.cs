/// <summary>
/// Asks, with no parameters, for GV entry ready info. The reply has the entry ready reply's fields
/// plus an API result.
/// </summary>
[Packet(PacketType.LEAGUE_GV_ENTRY_READY_INFO_REQ, typeof(LeagueGvEntryReadyInfoResponse))]
public class LeagueGvEntryReadyInfoRequest : RequestPacket
{
	public LeagueGvEntryReadyInfoRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_GV_ENTRY_READY_INFO_RES)]
public class LeagueGvEntryReadyInfoResponse : ResponsePacket
{
	public ServerApiResult result;
	public int waitNum;
	public int waitMax;
	public int rank;
	public LeagueGvEntryReadyChrInfo[] chrInfoS;
	public int entryStartMinNum;
}
