/// <summary>
/// Argument-less request to finish a MyRoom layout change; its reply gives the result through the
/// field, Result and GetApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_FINISH_LAYOUT_CHANGE_REQ, typeof(MyRoomFinishLayoutChangeResponsePacket))]
public class MyRoomFinishLayoutChangeRequestPacket : RequestPacket
{
	public MyRoomFinishLayoutChangeRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_FINISH_LAYOUT_CHANGE_RES)]
public class MyRoomFinishLayoutChangeResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
