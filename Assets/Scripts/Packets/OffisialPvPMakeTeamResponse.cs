/// <summary>
/// Reply to OfficialPvPTeamEntryRequestPacket, holding only the call's ServerApiResult.
/// </summary>
[Packet(PacketType.OFFISIAL_PV_P_MAKE_TEAM_RES)]
public class OffisialPvPMakeTeamResponse : ResponsePacket
{
	public ServerApiResult result;
}
