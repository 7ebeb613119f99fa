/// <summary>
/// Sends nothing and receives a single group number in group_no.
/// </summary>
[Packet(PacketType.WV_W_GET_SERVER_INFO_REQ, typeof(WvWGetServerInfoResponsePacket))]
public class WvWGetServerInfoRequestPacket : RequestPacket
{
	public WvWGetServerInfoRequestPacket()
	{
	}
}

[Packet(PacketType.WV_W_GET_SERVER_INFO_RES)]
public class WvWGetServerInfoResponsePacket : ResponsePacket
{
	public int group_no;
}
