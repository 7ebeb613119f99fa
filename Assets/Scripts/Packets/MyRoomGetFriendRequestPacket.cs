/// <summary>
/// Argument-less request for the MyRoom friend list, with the same reply shape as the enable-rooms
/// request.
/// </summary>
[Packet(PacketType.MY_ROOM_GET_FRIEND_REQ, typeof(MyRoomGetFriendResponsePacket))]
public class MyRoomGetFriendRequestPacket : RequestPacket
{
	public MyRoomGetFriendRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_GET_FRIEND_RES)]
public class MyRoomGetFriendResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public MyRoomFriendInfo[] Infos;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}

	/// <summary>
	/// A missing Infos comes back as an empty array.
	/// </summary>
	public MyRoomFriendInfo[] GetFriendInfo()
	{
		return Infos ?? new MyRoomFriendInfo[0];
	}
}
