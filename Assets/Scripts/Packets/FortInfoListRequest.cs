/// <summary>
/// Empty request whose reply holds an array of simple fort entries, null until filled.
/// </summary>
[Packet(PacketType.FORT_INFO_LIST_REQ, typeof(FortInfoListResponse))]
public class FortInfoListRequest : RequestPacket
{
	public FortInfoListRequest()
	{
	}
}

[Packet(PacketType.FORT_INFO_LIST_RES)]
public class FortInfoListResponse : ResponsePacket
{
	public SiegeFortSimpleInfo[] list;
}
