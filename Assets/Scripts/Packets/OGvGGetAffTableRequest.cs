/// <summary>
/// Request carrying a single int value, answered by a reply holding a ServerApiResult and an
/// OGvGGetAffTableData in info.
/// </summary>
[Packet(PacketType.O_GV_G_GET_AFF_TABLE_REQ, typeof(OGvGGetAffTableResponse))]
public class OGvGGetAffTableRequest : RequestPacket
{
	public int value;

	public OGvGGetAffTableRequest()
	{
	}

	public OGvGGetAffTableRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.O_GV_G_GET_AFF_TABLE_RES)]
public class OGvGGetAffTableResponse : ResponsePacket
{
	public ServerApiResult result;
	public OGvGGetAffTableData info;
}
