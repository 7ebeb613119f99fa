/// <summary>
/// Request to equip stored set setNo, either whole or in part, with flags that limit it to
/// equipment or avatar items. The reply gives a result and a failList.
/// </summary>
[Packet(PacketType.EQUIP_SET_EQUIP_REQ, typeof(EquipSetEquipResponse))]
public class EquipSetEquipRequest : RequestPacket
{
	public int setNo;
	public bool isEquipOnly;
	public bool isAvatarOnly;

	/// <summary>The parts of the set to put on (a partial equip); null for the whole set.</summary>
	public SetCharacterEquip[] equips;

	public EquipSetEquipRequest()
	{
	}

	/// <summary>
	/// This constructor leaves isAvatarOnly false.
	/// </summary>
	public EquipSetEquipRequest(int setNo, System.Collections.Generic.List<SetCharacterEquip> equips, bool isEquipOnly)
	{
		this.setNo = setNo;
		// Copies the list into a new array, so later changes to the caller's list do not alter the
		// request; a null list stays null and means the whole set.
		this.equips = equips != null ? equips.ToArray() : null;
		this.isEquipOnly = isEquipOnly;
	}

	public EquipSetEquipRequest(int setNo, bool isEquipOnly, bool isAvatarOnly)
	{
		this.setNo = setNo;
		this.isEquipOnly = isEquipOnly;
		this.isAvatarOnly = isAvatarOnly;
	}

	public EquipSetEquipRequest(int setNo, bool isEquipOnly)
	{
		this.setNo = setNo;
		this.isEquipOnly = isEquipOnly;
	}

	/// <summary>
	/// Both flags stay false and equips stays null.
	/// </summary>
	public EquipSetEquipRequest(int setNo)
	{
		this.setNo = setNo;
	}
}

[Packet(PacketType.EQUIP_SET_EQUIP_RES)]
public class EquipSetEquipResponse : ResponsePacket
{
	public ServerApiResult result;
	public int[] failList;
}
