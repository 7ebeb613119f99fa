/// <summary>
/// Sets or clears the lock on one item by id; the reply's API result is read through
/// GetApiResultInfo.
/// </summary>
[Packet(PacketType.ITEM_LOCK_REQ, typeof(ItemLockResponse))]
public class ItemLockRequest : RequestPacket
{
	public long item_id;
	public bool locked;

	public ItemLockRequest()
	{
	}

	public ItemLockRequest(long item_id, bool locked)
	{
		this.item_id = item_id;
		this.locked = locked;
	}
}

[Packet(PacketType.ITEM_LOCK_RES)]
public class ItemLockResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResultInfo()
	{
		return result;
	}
}
