/// <summary>
/// Argument-less request for enterable rooms, each reported as a MyRoomFriendInfo with the reply's
/// result.
/// </summary>
[Packet(PacketType.MY_ROOM_GET_ENABLE_ROOMS_REQ, typeof(MyRoomGetEnableRoomsResponsePacket))]
public class MyRoomGetEnableRoomsRequestPacket : RequestPacket
{
	public MyRoomGetEnableRoomsRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_GET_ENABLE_ROOMS_RES)]
public class MyRoomGetEnableRoomsResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public MyRoomFriendInfo[] Infos;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}

	/// <summary>
	/// A null Infos comes back as an empty array, so callers can loop without a null check.
	/// </summary>
	public MyRoomFriendInfo[] GetFriendInfo()
	{
		return Infos ?? new MyRoomFriendInfo[0];
	}
}
