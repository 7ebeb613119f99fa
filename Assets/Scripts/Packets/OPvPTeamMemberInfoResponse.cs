[Packet(PacketType.O_PV_P_TEAM_MEMBER_INFO_RES)]
public class OPvPTeamMemberInfoResponse : ResponsePacket
{
	public int mine;
	public OfficialPvPteamMemberData[] infoS;
}
