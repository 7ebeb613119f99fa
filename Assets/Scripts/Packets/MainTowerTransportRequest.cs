/// <summary>
/// Main tower transport request whose MainTowerTransportResponsePacket reply carries only a
/// ServerApiResult.
/// </summary>
[Packet(PacketType.MAIN_TOWER_TRANSPORT_REQ, typeof(MainTowerTransportResponsePacket))]
public class MainTowerTransportRequest : RequestPacket
{
	public int value1;
	public long value2;

	public MainTowerTransportRequest()
	{
	}

	public MainTowerTransportRequest(int value1, long value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}

	/// <summary>
	/// One-argument form: value2 keeps the long default 0.
	/// </summary>
	public MainTowerTransportRequest(int value1)
	{
		this.value1 = value1;
	}
}

[Packet(PacketType.MAIN_TOWER_TRANSPORT_RES)]
public class MainTowerTransportResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Returns the same value as the result field.
	/// </summary>
	public ServerApiResult GetApiResultInfo()
	{
		return result;
	}
}
