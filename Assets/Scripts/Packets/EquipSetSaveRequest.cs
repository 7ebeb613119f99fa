/*
 * Saves an equipment set in one of two shapes: a set number with equipment and avatar uid arrays,
 * or a list of layout entries. Each constructor fills only its own shape and leaves the other
 * shape null or 0.
 */
using System.Collections.Generic;

[Packet(PacketType.EQUIP_SET_SAVE_REQ, typeof(EquipSetSaveResponse))]
public class EquipSetSaveRequest : RequestPacket
{
	public int setNo;
	public long[] equipItemList;
	public long[] avatarItemList;
	public List<CharacterLayoutEquip> saveDataList;

	public EquipSetSaveRequest()
	{
	}

	public EquipSetSaveRequest(int setNo, long[] equipItemList, long[] avatarItemList)
	{
		this.setNo = setNo;
		this.equipItemList = equipItemList;
		this.avatarItemList = avatarItemList;
	}

	public EquipSetSaveRequest(List<CharacterLayoutEquip> saveDataList)
	{
		this.saveDataList = saveDataList;
	}
}

[Packet(PacketType.EQUIP_SET_SAVE_RES)]
public class EquipSetSaveResponse : ResponsePacket
{
	public string result;
}
