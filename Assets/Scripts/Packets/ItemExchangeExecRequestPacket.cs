/// <summary>
/// Runs one item exchange by its id and gets back only an API result, also readable through the
/// Result property.
/// </summary>
[Packet(PacketType.ITEM_EXCHANGE_EXEC_REQ, typeof(ItemExchangeExecResponsePacket))]
public class ItemExchangeExecRequestPacket : RequestPacket
{
	public int item_exchagne_id;

	public ItemExchangeExecRequestPacket()
	{
	}

	public ItemExchangeExecRequestPacket(int item_exchagne_id)
	{
		this.item_exchagne_id = item_exchagne_id;
	}
}

[Packet(PacketType.ITEM_EXCHANGE_EXEC_RES)]
public class ItemExchangeExecResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
