[Packet(PacketType.HEAL_ITEM_USE_REQ)]
public class HealItemUseRequest : RequestPacket
{
	public int itemNo;
	public CompanionCountInfo[] companionCountInfos;

	public HealItemUseRequest()
	{
	}

	public HealItemUseRequest(int itemNo, CompanionCountInfo[] companionCountInfos)
	{
		this.itemNo = itemNo;
		this.companionCountInfos = companionCountInfos;
	}
}
