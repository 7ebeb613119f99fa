/// <summary>
/// Checks entry to the MyRoom of a character number; the reply returns the same result through the
/// field, Result and GetApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_CHECK_ENTER_REQ, typeof(MyRoomCheckEnterResponsePacket))]
public class MyRoomCheckEnterRequestPacket : RequestPacket
{
	public int character_no;

	public MyRoomCheckEnterRequestPacket()
	{
	}

	public MyRoomCheckEnterRequestPacket(int character_no)
	{
		this.character_no = character_no;
	}
}

[Packet(PacketType.MY_ROOM_CHECK_ENTER_RES)]
public class MyRoomCheckEnterResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
