[Packet(PacketType.BUY_REQ, typeof(BuyResponsePacket))]
public class BuyRequestPacket : RequestPacket
{
	public int item_id;
	public int amount;

	public BuyRequestPacket()
	{
	}
}

[Packet(PacketType.BUY_RES)]
public class BuyResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(BuyResponsePacket packet)
	{
		return packet.result;
	}
}
