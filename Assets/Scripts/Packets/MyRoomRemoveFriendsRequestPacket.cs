/// <summary>
/// Request and reply pair for removing friends from my room: the request carries the character
/// numbers to remove, and the reply exposes its ServerApiResult through GetApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_REMOVE_FRIENDS_REQ, typeof(MyRoomRemoveFriendsResponsePacket))]
public class MyRoomRemoveFriendsRequestPacket : RequestPacket
{
	public int[] friend_character_nos;

	public MyRoomRemoveFriendsRequestPacket()
	{
	}

	public MyRoomRemoveFriendsRequestPacket(int[] friend_character_nos)
	{
		this.friend_character_nos = friend_character_nos;
	}
}

[Packet(PacketType.MY_ROOM_REMOVE_FRIENDS_RES)]
public class MyRoomRemoveFriendsResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
