/// <summary>
/// Asks for one item's details by its long unique number; the attribute lists both the clothing and
/// the weapon detail replies.
/// </summary>
[Packet(PacketType.ITEM_INFO_REQ, typeof(ItemInfoClothingResponsePacket), typeof(ItemInfoWeaponResponsePacket))]
public class ItemInfoRequestPacket : RequestPacket
{
	public long itemUniqueNo;

	public ItemInfoRequestPacket()
	{
	}

	public ItemInfoRequestPacket(long itemUniqueNo)
	{
		this.itemUniqueNo = itemUniqueNo;
	}
}
