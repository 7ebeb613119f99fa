/// <summary>
/// Changes the MyRoom type; the reply's result is also readable by converting the reply to
/// ServerApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_CHANGE_TYPE_REQ, typeof(MyRoomChangeTypeResponsePacket))]
public class MyRoomChangeTypeRequestPacket : RequestPacket
{
	public MyRoomType myroom_type;

	/// <summary>
	/// The cast to MyRoomType makes no range check, so any int is stored as it is.
	/// </summary>
	public MyRoomChangeTypeRequestPacket(int myroomType)
	{
		this.myroom_type = (MyRoomType)myroomType;
	}

	public MyRoomChangeTypeRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_CHANGE_TYPE_RES)]
public class MyRoomChangeTypeResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(MyRoomChangeTypeResponsePacket packet)
	{
		// Reads packet.result directly, so converting a null reply throws NullReferenceException.
		return packet.result;
	}
}
