/// <summary>
/// Variant under the REQ2 packet type that expects the same NicoTeamGetTeamDetailResponse.
/// </summary>
[Packet(PacketType.NICO_TEAM_GET_TEAM_DETAIL_REQ2, typeof(NicoTeamGetTeamDetailResponse))]
public class NicoTeamGetTeamDetailRequestPacket : RequestPacket
{
	public NicoTeamGetTeamDetailRequestPacket()
	{
	}
}
