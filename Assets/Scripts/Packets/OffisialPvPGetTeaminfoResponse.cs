/// <summary>
/// Reply to OPvPGetTeamInfoRequest; infoS holds a single OfficialPvpTeamdata, not an array.
/// </summary>
[Packet(PacketType.OFFISIAL_PV_P_GET_TEAMINFO_RES)]
public class OffisialPvPGetTeaminfoResponse : ResponsePacket
{
	public OfficialPvpTeamdata infoS;
}
