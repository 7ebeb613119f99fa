[Packet(PacketType.EQUIP_LIST_REQ, typeof(EquipListResponsePacket))]
public class EquipListRequestPacket : RequestPacket
{
	public EquipListRequestPacket()
	{
	}
}

[Packet(PacketType.EQUIP_LIST_RES)]
public class EquipListResponsePacket : ResponsePacket
{
	public enum EquipParts
	{
		WEAPON,
		EQU_ITEM_LIMIT,
		EQU_SENS,
		EQU_TOP,
		EQU_BACK,
		EQU_ACCESERY,
		EQU_BOTTOM,
		EQU_ITEM1,
		EQU_EYE,
		EQU_SHURIKEN,
		EQU_ITEM2,
		RIGHT_WEAPON,
		LEFT_WEAPON,
		TOPS,
		BOTTOMS,
		HEAD,
	}

	public enum AvatarParts
	{
		Head,
		Hair,
		UpperBody,
		LowerBody,
		Gloves,
		Shoes,
		SEALED,
		OUTER,
		PET,
		HEAD,
		UNDER,
		RIGHT_WEAPON,
		TOPS,
		BOTTOMS,
		LEFT_WEAPON,
		ACCESSORY1,
		ACCESSORY2,
		ACCESSORY3,
		ACCESSORY4,
	}

	public long[] inEquipItemList;
	public long[] avatarItemList;
	public int avatarAccessoryCapacity;

	public EquipListResponsePacket()
	{
	}
}
