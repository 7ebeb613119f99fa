/// <summary>
/// Two requests that receive a created item from a MyRoom creation slot, one holding slot_id and
/// one holding create_slot_index under MY_ROOM_RECEIVE_CREATE_ITEM_REQ2; both are answered by
/// MyRoomReceiveCreateItemResponsePacket.
/// </summary>
[Packet(PacketType.MY_ROOM_RECEIVE_CREATE_ITEM_REQ, typeof(MyRoomReceiveCreateItemResponsePacket))]
public class MyRoomReceiveCreateItemRequestPacket : RequestPacket
{
	public int slot_id;

	public MyRoomReceiveCreateItemRequestPacket()
	{
	}

	public MyRoomReceiveCreateItemRequestPacket(int slot_id)
	{
		this.slot_id = slot_id;
	}
}

/// <summary>
/// The same request under the spelling CommonApi.16 uses.
/// </summary>
[Packet(PacketType.MY_ROOM_RECEIVE_CREATE_ITEM_REQ2, typeof(MyRoomReceiveCreateItemResponsePacket))]
public class MyRoomReceiveCreateItemRequestpacket : RequestPacket
{
	/// <summary>
	/// Holds the slot under another field name than slot_id in the first request.
	/// </summary>
	public int create_slot_index;

	public MyRoomReceiveCreateItemRequestpacket()
	{
	}

	public MyRoomReceiveCreateItemRequestpacket(int create_slot_index)
	{
		this.create_slot_index = create_slot_index;
	}
}

[Packet(PacketType.MY_ROOM_RECEIVE_CREATE_ITEM_RES)]
public class MyRoomReceiveCreateItemResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	/// <summary>
	/// Returns the same result field as Result.
	/// </summary>
	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
