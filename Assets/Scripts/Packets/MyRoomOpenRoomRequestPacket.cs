/// <summary>
/// Opens a MyRoom of a type given as a plain int; the reply converts to its ServerApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_OPEN_ROOM_REQ, typeof(MyRoomOpenRoomResponsePacket))]
public class MyRoomOpenRoomRequestPacket : RequestPacket
{
	/// <summary>
	/// Kept as an int here, while MyRoomChangeTypeRequestPacket casts its int argument to
	/// MyRoomType.
	/// </summary>
	public int myroom_type;

	public MyRoomOpenRoomRequestPacket(int myroom_type)
	{
		this.myroom_type = myroom_type;
	}

	public MyRoomOpenRoomRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_OPEN_ROOM_RES)]
public class MyRoomOpenRoomResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(MyRoomOpenRoomResponsePacket packet)
	{
		return packet.result;
	}
}
