/// <summary>
/// Heal request with two integers, answered by a response that holds only a ServerApiResult and
/// converts implicitly to it.
/// </summary>
[Packet(PacketType.WV_W_OBJECT_HEAL_REQ, typeof(WvWObjectHealResponsePacket))]
public class WvWObjectHealRequest : RequestPacket
{
	public int value1;
	public int value2;

	public WvWObjectHealRequest()
	{
	}

	public WvWObjectHealRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}
}

[Packet(PacketType.WV_W_OBJECT_HEAL_RES)]
public class WvWObjectHealResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(WvWObjectHealResponsePacket packet)
	{
		// Converting a null response throws NullReferenceException rather than yielding a default
		// result.
		return packet.result;
	}
}
