/// <summary>
/// Adds one friend character to the MyRoom; the reply gives its result through the field, the
/// Result property and GetApiResult, all returning the same value.
/// </summary>
[Packet(PacketType.MY_ROOM_ADD_FRIEND_REQ, typeof(MyRoomAddFriendResponsePacket))]
public class MyRoomAddFriendRequestPacket : RequestPacket
{
	public int friend_character_no;

	public MyRoomAddFriendRequestPacket()
	{
	}

	public MyRoomAddFriendRequestPacket(int friend_character_no)
	{
		this.friend_character_no = friend_character_no;
	}
}

[Packet(PacketType.MY_ROOM_ADD_FRIEND_RES)]
public class MyRoomAddFriendResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
