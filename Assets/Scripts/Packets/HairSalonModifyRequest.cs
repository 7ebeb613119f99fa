/// <summary>
/// Sends a hair salon change as five small values, and the reply's result is read through
/// ApiResult().
/// </summary>
[Packet(PacketType.HAIR_SALON_MODIFY_REQ, typeof(HairSalonModifyResponse))]
public class HairSalonModifyRequest : RequestPacket
{
	public ushort value1;
	public byte value2;
	public byte value3;
	public short value4;
	public bool flag;

	public HairSalonModifyRequest()
	{
	}

	/// <summary>
	/// Ranges follow the types: value1 takes 0 to 65535, value2 and value3 take 0 to 255, and
	/// value4 is a signed short.
	/// </summary>
	public HairSalonModifyRequest(ushort value1, byte value2, byte value3, short value4, bool flag)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
		this.value4 = value4;
		this.flag = flag;
	}
}

[Packet(PacketType.HAIR_SALON_MODIFY_RES)]
public class HairSalonModifyResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ApiResult()
	{
		return result;
	}
}
