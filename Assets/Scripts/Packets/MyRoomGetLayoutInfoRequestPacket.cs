/// <summary>
/// Fetches the layout info of a character's MyRoom; the reply holds MyRoomLayoutInfo arrays in
/// table and Infos and converts to its ServerApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_GET_LAYOUT_INFO_REQ, typeof(MyRoomGetLayoutInfoResponsePacket))]
public class MyRoomGetLayoutInfoRequestPacket : RequestPacket
{
	public int character_no;

	public MyRoomGetLayoutInfoRequestPacket(int character_no)
	{
		this.character_no = character_no;
	}

	/// <summary>
	/// Leaves character_no at 0.
	/// </summary>
	public MyRoomGetLayoutInfoRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_GET_LAYOUT_INFO_RES)]
public class MyRoomGetLayoutInfoResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public MyRoomLayoutInfo[] table;
	public MyRoomLayoutInfo[] Infos;

	public ServerApiResult Result { get { return result; } }

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(MyRoomGetLayoutInfoResponsePacket packet)
	{
		// Reads packet.result directly, so a null reply throws NullReferenceException on
		// conversion.
		return packet.result;
	}
}
