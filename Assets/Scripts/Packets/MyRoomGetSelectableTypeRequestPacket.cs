/// <summary>
/// Argument-less request for the selectable MyRoom types, returned as int ids in data and TypeIds,
/// with the result also reachable by converting the reply to ServerApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_GET_SELECTABLE_TYPE_REQ, typeof(MyRoomGetSelectableTypeResponsePacket))]
public class MyRoomGetSelectableTypeRequestPacket : RequestPacket
{
	public MyRoomGetSelectableTypeRequestPacket()
	{
	}
}

[Packet(PacketType.MY_ROOM_GET_SELECTABLE_TYPE_RES)]
public class MyRoomGetSelectableTypeResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public int[] data;
	public int[] TypeIds;

	public ServerApiResult Result { get { return result; } }

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(MyRoomGetSelectableTypeResponsePacket packet)
	{
		return packet.result;
	}
}
