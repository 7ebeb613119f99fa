/// <summary>
/// Sends a CityNo and receives field and object arrays, each held under two field names.
/// </summary>
[Packet(PacketType.WV_W_GET_FIELD_INFO_REQ, typeof(WvWGetFieldInfoResponse))]
public class WvWGetFieldInfoRequest : RequestPacket
{
	/// <summary>
	/// No constructor sets CityNo, so it goes out as 0 unless it is assigned after construction.
	/// </summary>
	public int CityNo;

	public WvWGetFieldInfoRequest()
	{
	}
}

[Packet(PacketType.WV_W_GET_FIELD_INFO_RES)]
public class WvWGetFieldInfoResponse : ResponsePacket
{
	public WvWFieldInfo[] field_info;
	public WvWFieldOBj[] object_info;
	public WvWFieldInfo[] infoS;
	public WvWFieldOBj[] objinfoS;
}
