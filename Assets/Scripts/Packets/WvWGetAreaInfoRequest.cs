/// <summary>
/// Sends nothing and receives two WvWAreaInfo arrays, area_info and infoS, held as separate fields.
/// </summary>
[Packet(PacketType.WV_W_GET_AREA_INFO_REQ, typeof(WvWGetAreaInfoResponse))]
public class WvWGetAreaInfoRequest : RequestPacket
{
	public WvWGetAreaInfoRequest()
	{
	}
}

[Packet(PacketType.WV_W_GET_AREA_INFO_RES)]
public class WvWGetAreaInfoResponse : ResponsePacket
{
	public WvWAreaInfo[] area_info;
	public WvWAreaInfo[] infoS;
}
