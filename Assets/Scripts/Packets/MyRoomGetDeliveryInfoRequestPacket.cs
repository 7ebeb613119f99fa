/// <summary>
/// Argument-less request for the MyRoom delivery info; the reply holds a MyRoomDeliveryInfo array
/// and a result read through Result.
/// </summary>
[Packet(PacketType.MY_ROOM_GET_DELIVERY_INFO_REQ, typeof(MyRoomGetDeliveryInfoResponsePacket))]
public class MyRoomGetDeliveryInfoRequestPacket : RequestPacket
{
	public MyRoomGetDeliveryInfoRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_GET_DELIVERY_INFO_RES)]
public class MyRoomGetDeliveryInfoResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public MyRoomDeliveryInfo[] DeliveryInfoArray;

	public ServerApiResult Result { get { return result; } }
}
