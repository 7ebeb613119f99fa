/// <summary>
/// Request carrying a single int value, answered by a reply with a ServerApiResult and an
/// OPvPGetAffTableData in info.
/// </summary>
[Packet(PacketType.O_PV_P_GET_AFF_TABLE_REQ, typeof(OPvPGetAffTableResponse))]
public class OPvPGetAffTableRequest : RequestPacket
{
	public int value;

	public OPvPGetAffTableRequest()
	{
	}

	public OPvPGetAffTableRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.O_PV_P_GET_AFF_TABLE_RES)]
public class OPvPGetAffTableResponse : ResponsePacket
{
	public ServerApiResult result;
	public OPvPGetAffTableData info;
}
