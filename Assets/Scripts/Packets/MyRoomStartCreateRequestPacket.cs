/// <summary>
/// Request and reply pair that starts a creation from recipe_id in slot_id; the reply offers the
/// same result field both as the Result property and through GetApiResult.
/// </summary>
[Packet(PacketType.MY_ROOM_START_CREATE_REQ, typeof(MyRoomStartCreateResponsePacket))]
public class MyRoomStartCreateRequestPacket : RequestPacket
{
	public int recipe_id;
	public int slot_id;

	public MyRoomStartCreateRequestPacket()
	{
	}

	public MyRoomStartCreateRequestPacket(int recipe_id, int slot_id)
	{
		this.recipe_id = recipe_id;
		this.slot_id = slot_id;
	}
}

[Packet(PacketType.MY_ROOM_START_CREATE_RES)]
public class MyRoomStartCreateResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
