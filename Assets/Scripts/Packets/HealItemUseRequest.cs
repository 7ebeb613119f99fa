/// <summary>
/// Uses a heal item with companion count info. The reply returns a result and the remaining item
/// count.
/// </summary>
[Packet(PacketType.HEAL_ITEM_USE_REQ, typeof(HealItemUseResponse))]
public class HealItemUseRequest : RequestPacket
{
	public int itemNo;
	public CompanionCountInfo[] companionCountInfos;

	public HealItemUseRequest()
	{
	}

	/// <summary>
	/// Stores the caller's array reference itself, so later changes to that array show through.
	/// </summary>
	public HealItemUseRequest(int itemNo, CompanionCountInfo[] companionCountInfos)
	{
		this.itemNo = itemNo;
		this.companionCountInfos = companionCountInfos;
	}
}

[Packet(PacketType.HEAL_ITEM_USE_RES)]
public class HealItemUseResponse : ResponsePacket
{
	public ServerApiResult result;
	/// <summary>How many of the item are left.</summary>
	public int item_count;
}
