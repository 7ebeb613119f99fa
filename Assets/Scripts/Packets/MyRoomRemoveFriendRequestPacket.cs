/// <summary>
/// Removes one friend character from the MyRoom, with the same request and reply shape as
/// MyRoomAddFriendRequestPacket; the reply gives one result through the field, Result and
/// GetApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_REMOVE_FRIEND_REQ, typeof(MyRoomRemoveFriendResponsePacket))]
public class MyRoomRemoveFriendRequestPacket : RequestPacket
{
	public int friend_character_no;

	public MyRoomRemoveFriendRequestPacket()
	{
	}

	public MyRoomRemoveFriendRequestPacket(int friend_character_no)
	{
		this.friend_character_no = friend_character_no;
	}
}

[Packet(PacketType.MY_ROOM_REMOVE_FRIEND_RES)]
public class MyRoomRemoveFriendResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
