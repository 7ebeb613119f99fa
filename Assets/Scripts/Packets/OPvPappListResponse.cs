/// <summary>
/// Reply to OPvPGetAppListRequest with two OfficialPvpAppData arrays, applist and infoS.
/// </summary>
[Packet(PacketType.O_PV_PAPP_LIST_RES)]
public class OPvPappListResponse : ResponsePacket
{
	public OfficialPvpAppData[] applist;
	public OfficialPvpAppData[] infoS;
}
