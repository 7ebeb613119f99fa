/// <summary>
/// Cancels the GV entry ready request for a season; the reply carries only an API result.
/// </summary>
[Packet(PacketType.LEAGUE_GV_ENTRY_READY_CANCEL_REQ, typeof(LeagueGvEntryReadyCancelResponse))]
public class LeagueGvEntryReadyCancelRequest : RequestPacket
{
	public int season;

	public LeagueGvEntryReadyCancelRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_GV_ENTRY_READY_CANCEL_RES)]
public class LeagueGvEntryReadyCancelResponse : ResponsePacket
{
	public ServerApiResult result;
}
