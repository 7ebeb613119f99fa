/// <summary>
/// Adds several friend characters in one request, as an array of character numbers; the reply's
/// GetApiResult returns its result field.
/// </summary>
[Packet(PacketType.MY_ROOM_ADD_FRIENDS_REQ, typeof(MyRoomAddFriendsResponsePacket))]
public class MyRoomAddFriendsRequestPacket : RequestPacket
{
	public int[] friend_character_nos;

	public MyRoomAddFriendsRequestPacket()
	{
	}

	/// <summary>
	/// The array reference is stored as passed; a null argument leaves the field null.
	/// </summary>
	public MyRoomAddFriendsRequestPacket(int[] friend_character_nos)
	{
		this.friend_character_nos = friend_character_nos;
	}
}

[Packet(PacketType.MY_ROOM_ADD_FRIENDS_RES)]
public class MyRoomAddFriendsResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
