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
		// The equipment list's places (EquipSetManager.EquipSet): weapons, caps, tops, bottoms.
		RIGHT_WEAPON = 0,
		LEFT_WEAPON = 1,
		HEAD = 2,
		TOPS = 3,
		BOTTOMS = 4,
	}

	public enum AvatarParts
	{
		Head,
		Hair,
		UpperBody,
		LowerBody,
		Gloves,
		Shoes,
		SEALED = 9,
		PET = 10,
		// The avatar list's places (EquipSetManager.EquipSet): tops (where an outfit covering several parts is
		// worn), bottoms, caps, weapons, accessories.
		TOPS = 0,
		OUTER = TOPS,
		BOTTOMS = 1,
		UNDER = BOTTOMS,
		HEAD = 2,
		RIGHT_WEAPON = 3,
		LEFT_WEAPON = 4,
		ACCESSORY1 = 5,
		ACCESSORY2 = 6,
		ACCESSORY3 = 7,
		ACCESSORY4 = 8,
	}

	public long[] inEquipItemList;
	public long[] avatarItemList;
	public int avatarAccessoryCapacity;

	public EquipListResponsePacket()
	{
	}
}
