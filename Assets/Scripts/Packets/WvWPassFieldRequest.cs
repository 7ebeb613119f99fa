[Packet(PacketType.WV_W_PASS_FIELD_REQ, typeof(WvWPassFieldResponsePacket))]
public class WvWPassFieldRequest : RequestPacket
{
	public WvWPassFieldRequest()
	{
	}
}

[Packet(PacketType.WV_W_PASS_FIELD_RES)]
public class WvWPassFieldResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(WvWPassFieldResponsePacket packet)
	{
		return packet.result;
	}
}
