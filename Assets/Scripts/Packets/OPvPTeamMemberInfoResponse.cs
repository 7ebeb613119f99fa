[Packet(PacketType.O_PV_P_TEAM_MEMBER_INFO_RES)]
public class OPvPTeamMemberInfoResponse : ResponsePacket
{
	/// <summary>The members of the player's own team.</summary>
	public OfficialPvPteamMemberData[] mine;
	public OfficialPvPteamMemberData[] infoS;
}
