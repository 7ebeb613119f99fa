/// <summary>
/// Buys furniture by product id and item count; the reply carries only a result, read through
/// Result.
/// </summary>
[Packet(PacketType.MY_ROOM_PURCHASE_FURNIURE_REQ, typeof(MyRoomPurchaseFurniureResponsePacket))]
public class MyRoomPurchaseFurniureRequestPacket : RequestPacket
{
	public int product_id;
	public int item_count;

	public MyRoomPurchaseFurniureRequestPacket()
	{
	}

	/// <summary>
	/// No range check is made here on product_id or item_count; both are stored as given.
	/// </summary>
	public MyRoomPurchaseFurniureRequestPacket(int product_id, int item_count)
	{
		this.product_id = product_id;
		this.item_count = item_count;
	}
}

[Packet(PacketType.MY_ROOM_PURCHASE_FURNIURE_RES)]
public class MyRoomPurchaseFurniureResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
