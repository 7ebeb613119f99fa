/*
 * Request for team details by owner_player_no, which is set on the field since no constructor
 * takes it; the reply holds detail entries and two TimeSpans.
 */
using System;

[Packet(PacketType.NICO_TEAM_GET_TEAM_DETAIL_REQ, typeof(NicoTeamGetTeamDetailResponse))]
public class NicoTeamGetTeamDetailRequest : RequestPacket
{
	public int owner_player_no;

	public NicoTeamGetTeamDetailRequest()
	{
	}
}

[Packet(PacketType.NICO_TEAM_GET_TEAM_DETAIL_RES)]
public class NicoTeamGetTeamDetailResponse : ResponsePacket
{
	public EventPacketDefine.NicoTeamDetailInfo[] InfoS;
	public TimeSpan RestTime;
	public TimeSpan RestStartTime;
}
