/// <summary>
/// Shortens a furniture build in the selected slot index using an item number and a count; the
/// reply carries only a result, read through Result.
/// </summary>
[Packet(PacketType.MY_ROOM_FURNITURE_BUILD_SHORTENING_REQ, typeof(MyRoomFurnitureBuildShorteningResponsePacket))]
public class MyRoomFurnitureBuildShorteningRequestPacket : RequestPacket
{
	public int selectSlotIdx;
	public int itemNo;
	public int countNowValue;

	public MyRoomFurnitureBuildShorteningRequestPacket()
	{
	}

	/// <summary>
	/// Arguments go in order to selectSlotIdx, itemNo and countNowValue.
	/// </summary>
	public MyRoomFurnitureBuildShorteningRequestPacket(int selectSlotIdx, int itemNo, int countNowValue)
	{
		this.selectSlotIdx = selectSlotIdx;
		this.itemNo = itemNo;
		this.countNowValue = countNowValue;
	}
}

[Packet(PacketType.MY_ROOM_FURNITURE_BUILD_SHORTENING_RES)]
public class MyRoomFurnitureBuildShorteningResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
