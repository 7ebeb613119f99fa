/// <summary>
/// Request carrying a single int value, answered by OPvPappListResponse.
/// </summary>
[Packet(PacketType.O_PV_P_GET_APP_LIST_REQ, typeof(OPvPappListResponse))]
public class OPvPGetAppListRequest : RequestPacket
{
	public int value;

	public OPvPGetAppListRequest()
	{
	}

	public OPvPGetAppListRequest(int value)
	{
		this.value = value;
	}
}
