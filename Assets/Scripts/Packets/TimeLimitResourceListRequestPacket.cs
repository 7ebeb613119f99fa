/// <summary>
/// Sends a type number and receives an array of ResourceData, each entry pairing a master id with a
/// quantity.
/// </summary>
[Packet(PacketType.TIME_LIMIT_RESOURCE_LIST_REQ, typeof(TimeLimitResourceListResponsePacket))]
public class TimeLimitResourceListRequestPacket : RequestPacket
{
	public int type;

	/// <summary>
	/// Leaves type at 0.
	/// </summary>
	public TimeLimitResourceListRequestPacket()
	{
	}

	public TimeLimitResourceListRequestPacket(int type)
	{
		this.type = type;
	}
}

[Packet(PacketType.TIME_LIMIT_RESOURCE_LIST_RES)]
public class TimeLimitResourceListResponsePacket : ResponsePacket
{
	/// <summary>
	/// ResourceData is a class, so an array element can be null, and an unset quantity reads as 0.
	/// </summary>
	public class ResourceData
	{
		public int masterId;
		public int quantity;
	}

	public TimeLimitResourceListResponsePacket.ResourceData[] m_resourceArray;
}
