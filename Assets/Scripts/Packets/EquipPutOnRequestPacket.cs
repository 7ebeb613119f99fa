/// <summary>
/// Request that names an item by unique id and gives a part number as a plain int, so any
/// EquipPoint or other number can be passed. The reply carries its outcome in the byte inResult.
/// </summary>
[Packet(PacketType.EQUIP_PUT_ON_REQ, typeof(EquipPutOnResponsePacket))]
public class EquipPutOnRequestPacket : RequestPacket
{
	public enum EquipPoint
	{
		WEPON2,
		EYE,
		HAIR,
		BRE,
		LOWER,
		HAND,
		FOOT,
		Weapon,
		WeaponSlot,
		AccessoryUpperArmSlot,
		AccessoryUpperBodySlot,
		ClothingSlot,
		RedPadC,
	}

	public long itemUniqueId;
	public int iAvatarParts;
	public bool arg2;

	public EquipPutOnRequestPacket()
	{
	}

	public EquipPutOnRequestPacket(long itemUniqueId, int iAvatarParts, bool arg2)
	{
		this.itemUniqueId = itemUniqueId;
		this.iAvatarParts = iAvatarParts;
		this.arg2 = arg2;
	}

	/// <summary>
	/// Leaves arg2 at false, so it matches the three-argument constructor called with false.
	/// </summary>
	public EquipPutOnRequestPacket(long itemUniqueId, int iAvatarParts)
	{
		this.itemUniqueId = itemUniqueId;
		this.iAvatarParts = iAvatarParts;
	}
}

[Packet(PacketType.EQUIP_PUT_ON_RES)]
public class EquipPutOnResponsePacket : ResponsePacket
{
	public enum Result
	{
		/// <summary>
		/// This is the only named code, so casting any other byte to Result gives an unnamed value.
		/// </summary>
		SUCCESS = 16,
	}

	public byte inResult;

	public EquipPutOnResponsePacket()
	{
	}
}
