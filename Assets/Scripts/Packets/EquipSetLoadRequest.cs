/// <summary>
/// Asks for stored set setNo. The reply names the item in every slot by unique id, with one field
/// for each slot on the equipment side and one on the avatar side.
/// </summary>
[Packet(PacketType.EQUIP_SET_LOAD_REQ, typeof(EquipSetLoadResponse))]
public class EquipSetLoadRequest : RequestPacket
{
	public int setNo;

	public EquipSetLoadRequest(int setNo)
	{
		this.setNo = setNo;
	}

	public EquipSetLoadRequest()
	{
	}
}

[Packet(PacketType.EQUIP_SET_LOAD_RES)]
public class EquipSetLoadResponse : ResponsePacket
{
	/// <summary>
	/// These are the equipment-side slots; the avatar-prefixed fields below hold the avatar side of
	/// the same slots.
	/// </summary>
	public long TopsUID;
	public long BottomsUID;
	public long CapsUID;
	public long Weapon1UID;
	public long Weapon2UID;
	public long Accessory1UID;
	public long Accessory2UID;
	public long Accessory3UID;
	public long Accessory4UID;
	public long avatarTopsUID;
	public long avatarBottomsUID;
	public long avatarCapsUID;
	public long avatarWeapon1UID;
	public long avatarWeapon2UID;
	public long avatarAccessory1UID;
	public long avatarAccessory2UID;
	public long avatarAccessory3UID;
	public long avatarAccessory4UID;
}
