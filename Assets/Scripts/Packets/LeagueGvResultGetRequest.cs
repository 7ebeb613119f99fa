/// <summary>
/// GV result request; its reply type is LeagueResultGetResponse, shared with
/// LeagueResultGetRequest.
/// </summary>
[Packet(PacketType.LEAGUE_GV_RESULT_GET_REQ, typeof(LeagueResultGetResponse))]
public class LeagueGvResultGetRequest : RequestPacket
{
	public int season;
	public int rule_type;

	public LeagueGvResultGetRequest()
	{
	}
}
