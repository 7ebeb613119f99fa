/// <summary>
/// Argument-less request for MyRoom creation slots; the reply lists active slots as
/// MyRoomCreateSlotInfo and empty slots as index numbers.
/// </summary>
[Packet(PacketType.MY_ROOM_GET_CREATE_INFO_REQ, typeof(MyRoomGetCreateInfoResponsePacket))]
public class MyRoomGetCreateInfoRequestPacket : RequestPacket
{
	public MyRoomGetCreateInfoRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_GET_CREATE_INFO_RES)]
public class MyRoomGetCreateInfoResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public MyRoomCreateSlotInfo[] ActiveSlotArray;
	public int[] EmptySlotIndexArray;

	public ServerApiResult Result { get { return result; } }
}
