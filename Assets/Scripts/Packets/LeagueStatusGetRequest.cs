/*
 * League status request; the int constructor sets only arg0. The reply carries stamina with its
 * recovery time as a TimeSpan, rank point, rank, two ranking ranks and ticket_use_count.
 */
using System;

[Packet(PacketType.LEAGUE_STATUS_GET_REQ, typeof(LeagueStatusGetResponse))]
public class LeagueStatusGetRequest : RequestPacket
{
	public int season;
	public int rule_type;
	public int arg0;

	public LeagueStatusGetRequest(int arg0)
	{
		this.arg0 = arg0;
	}

	public LeagueStatusGetRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_STATUS_GET_RES)]
public class LeagueStatusGetResponse : ResponsePacket
{
	public int stamina;
	public TimeSpan staminaRecoverTime;
	public int rank_point;
	public int rank;
	public int total_ranking_rank;
	public int feture_ranking_rank;
	public int ticket_use_count;
}
