/// <summary>
/// Build-up request naming the target, cost and bonus items by unique id; the reply returns an API
/// result, a success flag and buildup_value.
/// </summary>
[Packet(PacketType.ITEM_BUILDUP_REQ, typeof(ItemBuildupRespons))]
public class ItemBuildupRequest : RequestPacket
{
	public long item_uid;
	public long cost_item_uid;
	public long bonus_item_uid;

	public ItemBuildupRequest()
	{
	}

	public ItemBuildupRequest(long item_uid, long cost_item_uid, long bonus_item_uid)
	{
		this.item_uid = item_uid;
		this.cost_item_uid = cost_item_uid;
		this.bonus_item_uid = bonus_item_uid;
	}
}

[Packet(PacketType.ITEM_BUILDUP_RES)]
public class ItemBuildupRespons : ResponsePacket
{
	public ServerApiResult result;
	public bool success;
	public int buildup_value;

	public ServerApiResult api_result { get { return result; } }
}
