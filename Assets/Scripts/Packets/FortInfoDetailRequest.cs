/// <summary>
/// Empty request whose reply holds a nullable fort detail struct, which is null when no detail is
/// present.
/// </summary>
[Packet(PacketType.FORT_INFO_DETAIL_REQ, typeof(FortInfoDetailResponse))]
public class FortInfoDetailRequest : RequestPacket
{
	public FortInfoDetailRequest()
	{
	}
}

[Packet(PacketType.FORT_INFO_DETAIL_RES)]
public class FortInfoDetailResponse : ResponsePacket
{
	public SiegeFortDetailInfo? fort_info;
}
