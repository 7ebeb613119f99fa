/// <summary>
/// Registers a MyRoom capacity as a number of persons; the reply exposes its result only through
/// the field and GetApiResult, with no Result property.
/// </summary>
[Packet(PacketType.MY_ROOM_REGIST_CAPACITY_REQ, typeof(MyRoomRegistCapacityResponsePacket))]
public class MyRoomRegistCapacityRequestPacket : RequestPacket
{
	public int person;

	public MyRoomRegistCapacityRequestPacket()
	{
	}

	public MyRoomRegistCapacityRequestPacket(int person)
	{
		this.person = person;
	}
}

[Packet(PacketType.MY_ROOM_REGIST_CAPACITY_RES)]
public class MyRoomRegistCapacityResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
