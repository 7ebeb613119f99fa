/// <summary>
/// Sends three ints with a flag and receives a result that converts implicitly to ServerApiResult.
/// </summary>
[Packet(PacketType.WV_W_OBJECT_ADD_STATUS2_REQ, typeof(WvWObjectAddStatus2ResponsePacket))]
public class WvWObjectAddStatus2Request : RequestPacket
{
	public int value1;
	public int value2;
	public int value3;
	public bool flag;

	/// <summary>
	/// Leaves value1 to value3 at 0 and flag false.
	/// </summary>
	public WvWObjectAddStatus2Request()
	{
	}

	public WvWObjectAddStatus2Request(int value1, int value2, int value3, bool flag)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
		this.flag = flag;
	}
}

[Packet(PacketType.WV_W_OBJECT_ADD_STATUS2_RES)]
public class WvWObjectAddStatus2ResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(WvWObjectAddStatus2ResponsePacket packet)
	{
		// Reads packet.result directly, so converting a null packet throws NullReferenceException,
		// while ServerApiResult r = reply; gives reply.result.
		return packet.result;
	}
}
