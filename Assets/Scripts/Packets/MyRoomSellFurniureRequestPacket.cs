/// <summary>
/// Request and reply pair for selling one piece of furniture, picked by its item_unique_no; the
/// reply's Result property only returns the result field.
/// </summary>
[Packet(PacketType.MY_ROOM_SELL_FURNIURE_REQ, typeof(MyRoomSellFurniureResponsePacket))]
public class MyRoomSellFurniureRequestPacket : RequestPacket
{
	public long item_unique_no;

	public MyRoomSellFurniureRequestPacket()
	{
	}

	public MyRoomSellFurniureRequestPacket(long item_unique_no)
	{
		this.item_unique_no = item_unique_no;
	}
}

[Packet(PacketType.MY_ROOM_SELL_FURNIURE_RES)]
public class MyRoomSellFurniureResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
