/// <summary>
/// Argument-less request for the house garage; the reply holds bag items as
/// InventoryListResponsePacket.Bag entries and a capacity in the field spelled Capaciy.
/// </summary>
[Packet(PacketType.MY_ROOM_GET_HOUSE_GARAGE_REQ, typeof(MyRoomGetHouseGarageResponsePacket))]
public class MyRoomGetHouseGarageRequestPacket : RequestPacket
{
	public MyRoomGetHouseGarageRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_GET_HOUSE_GARAGE_RES)]
public class MyRoomGetHouseGarageResponsePacket : ResponsePacket
{
	public InventoryListResponsePacket.Bag[] BagItems;
	public int Capaciy;
}
