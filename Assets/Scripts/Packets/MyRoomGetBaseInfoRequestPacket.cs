/// <summary>
/// Fetches the base info of a character's MyRoom; the reply holds MyRoomBaseInfo in both data and
/// Info and converts to its ServerApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_GET_BASE_INFO_REQ, typeof(MyRoomGetBaseInfoResponsePacket))]
public class MyRoomGetBaseInfoRequestPacket : RequestPacket
{
	public int char_no;
	public int character_no;

	/// <summary>
	/// Sets character_no only; char_no stays 0.
	/// </summary>
	public MyRoomGetBaseInfoRequestPacket(int character_no)
	{
		this.character_no = character_no;
	}

	public MyRoomGetBaseInfoRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_GET_BASE_INFO_RES)]
public class MyRoomGetBaseInfoResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public MyRoomBaseInfo data;
	public MyRoomBaseInfo Info;

	public ServerApiResult Result { get { return result; } }

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(MyRoomGetBaseInfoResponsePacket packet)
	{
		// Reads packet.result directly, so converting a null reply throws NullReferenceException.
		return packet.result;
	}
}
