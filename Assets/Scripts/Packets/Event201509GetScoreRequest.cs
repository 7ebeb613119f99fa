/*
 * Empty request whose reply gives kill count, rank, remaining players and the current phase, plus
 * two TimeSpan values, StartRestTime and NextPhaseRestTime.
 */
using System;

[Packet(PacketType.EVENT201509_GET_SCORE_REQ, typeof(Event201509GetScoreResponse))]
public class Event201509GetScoreRequest : RequestPacket
{
	public Event201509GetScoreRequest()
	{
	}
}

[Packet(PacketType.EVENT201509_GET_SCORE_RES)]
public class Event201509GetScoreResponse : ResponsePacket
{
	public class InfoData
	{
		public int kill_cnt;
		public int rank;
		public int rest_player_num;
		public int now_phase;
	}

	public InfoData info;
	public TimeSpan StartRestTime;
	public TimeSpan NextPhaseRestTime;
}
