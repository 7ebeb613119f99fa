[Packet(PacketType.SEL_REQ, typeof(SelResponsePacket))]
public class SelRequestPacket : RequestPacket
{
	public long item_uid;
	public int amount;

	public SelRequestPacket()
	{
	}
}

[Packet(PacketType.SEL_RES)]
public class SelResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(SelResponsePacket packet)
	{
		return packet.result;
	}
}
