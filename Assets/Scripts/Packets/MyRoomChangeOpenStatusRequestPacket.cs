/// <summary>
/// Sets whether the MyRoom is open through open_flg; the reply gives its result through the field,
/// Result and GetApiResult alike.
/// </summary>
[Packet(PacketType.MY_ROOM_CHANGE_OPEN_STATUS_REQ, typeof(MyRoomChangeOpenStatusResponsePacket))]
public class MyRoomChangeOpenStatusRequestPacket : RequestPacket
{
	public bool open_flg;

	public MyRoomChangeOpenStatusRequestPacket()
	{
	}

	public MyRoomChangeOpenStatusRequestPacket(bool open_flg)
	{
		this.open_flg = open_flg;
	}
}

[Packet(PacketType.MY_ROOM_CHANGE_OPEN_STATUS_RES)]
public class MyRoomChangeOpenStatusResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
