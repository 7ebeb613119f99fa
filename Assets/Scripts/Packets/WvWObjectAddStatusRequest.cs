/// <summary>
/// Request carrying two integers and a flag under WV_W_OBJECT_ADD_STATUS_REQ, paired by its
/// attribute with a response whose only content is a ServerApiResult.
/// </summary>
[Packet(PacketType.WV_W_OBJECT_ADD_STATUS_REQ, typeof(WvWObjectAddStatusResponsePacket))]
public class WvWObjectAddStatusRequest : RequestPacket
{
	public int value1;
	public int value2;
	public bool flag;

	public WvWObjectAddStatusRequest()
	{
	}

	public WvWObjectAddStatusRequest(int value1, int value2, bool flag)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.flag = flag;
	}
}

[Packet(PacketType.WV_W_OBJECT_ADD_STATUS_RES)]
public class WvWObjectAddStatusResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(WvWObjectAddStatusResponsePacket packet)
	{
		// A null packet throws NullReferenceException instead of converting.
		return packet.result;
	}
}
