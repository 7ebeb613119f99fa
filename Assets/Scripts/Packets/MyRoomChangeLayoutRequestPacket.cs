/// <summary>
/// Sends a MyRoom layout change as an int change type and a MyRoomLayoutInfo; the reply exposes its
/// result through Result and GetApiResult alike.
/// </summary>
[Packet(PacketType.MY_ROOM_CHANGE_LAYOUT_REQ, typeof(MyRoomChangeLayoutResponsePacket))]
public class MyRoomChangeLayoutRequestPacket : RequestPacket
{
	public int changeType;
	public MyRoomLayoutInfo layoutInfo;

	public MyRoomChangeLayoutRequestPacket()
	{
	}

	public MyRoomChangeLayoutRequestPacket(int changeType, MyRoomLayoutInfo layoutInfo)
	{
		this.changeType = changeType;
		this.layoutInfo = layoutInfo;
	}
}

[Packet(PacketType.MY_ROOM_CHANGE_LAYOUT_RES)]
public class MyRoomChangeLayoutResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
