/// <summary>
/// Asks for the item details of the given kinds.
/// </summary>
[Packet(PacketType.ITEM_DATA_REQ, typeof(ItemInfoWeaponResponsePacket), typeof(ItemInfoClothingResponsePacket), typeof(ItemInfoUnkownResponsePacket))]
public class ItemDataRequestPacket : RequestPacket
{
	public enum Type
	{
		WEAPON,
		CLOTHING,
	}

	public Type[] types;
}
