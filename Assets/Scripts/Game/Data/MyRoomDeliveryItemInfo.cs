/// <summary>One held item (and how many of it) delivered to the my-room storage.</summary>
public class MyRoomDeliveryItemInfo
{
	public long UniqueItemId;
	public int ItemCount;

	public MyRoomDeliveryItemInfo()
	{
	}

	/// <summary>A single item.</summary>
	public MyRoomDeliveryItemInfo(long uniqueItemId) : this(uniqueItemId, 1)
	{
	}

	public MyRoomDeliveryItemInfo(long uniqueItemId, int itemCount)
	{
		UniqueItemId = uniqueItemId;
		ItemCount = itemCount;
	}
}
