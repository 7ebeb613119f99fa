/// <summary>
/// Delivers items for a recipe id, each described by a MyRoomDeliveryItemInfo in delivery_items;
/// the reply gives the result through Result and GetApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_DELIVERY_ITEM_REQ, typeof(MyRoomDeliveryItemResponsePacket))]
public class MyRoomDeliveryItemRequestPacket : RequestPacket
{
	public int recipe_id;
	public MyRoomDeliveryItemInfo[] delivery_items;

	public MyRoomDeliveryItemRequestPacket()
	{
	}

	/// <summary>
	/// Both arguments are stored as given; a null array stays null.
	/// </summary>
	public MyRoomDeliveryItemRequestPacket(int recipe_id, MyRoomDeliveryItemInfo[] delivery_items)
	{
		this.recipe_id = recipe_id;
		this.delivery_items = delivery_items;
	}
}

[Packet(PacketType.MY_ROOM_DELIVERY_ITEM_RES)]
public class MyRoomDeliveryItemResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
