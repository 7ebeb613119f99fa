/// <summary>
/// Second enhance request, tagged ITEM_TYPE_ENHANCES_REQ2, naming a target item unique id and an
/// enhance type id; it reuses ItemTypeEnhancesResponse.
/// </summary>
[Packet(PacketType.ITEM_TYPE_ENHANCES_REQ2, typeof(ItemTypeEnhancesResponse))]
public class ItemTypeEnhancesRequestPacket : RequestPacket
{
	public long targetItemUniqueID;
	public int enhanceTypeID;

	public ItemTypeEnhancesRequestPacket()
	{
	}

	public ItemTypeEnhancesRequestPacket(long targetItemUniqueID, int enhanceTypeID)
	{
		this.targetItemUniqueID = targetItemUniqueID;
		this.enhanceTypeID = enhanceTypeID;
	}
}
