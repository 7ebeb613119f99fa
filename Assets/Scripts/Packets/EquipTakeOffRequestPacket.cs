/// <summary>
/// Request carrying the unique number of one item. The reply's byte inResult is read through
/// Result, where 16 names SUCCESS.
/// </summary>
[Packet(PacketType.EQUIP_TAKE_OFF_REQ, typeof(EquipTakeOffResponsePacket))]
public class EquipTakeOffRequestPacket : RequestPacket
{
	public long itemUniqueNo;

	public EquipTakeOffRequestPacket()
	{
	}

	public EquipTakeOffRequestPacket(long itemUniqueNo)
	{
		this.itemUniqueNo = itemUniqueNo;
	}
}

[Packet(PacketType.EQUIP_TAKE_OFF_RES)]
public class EquipTakeOffResponsePacket : ResponsePacket
{
	public enum Result
	{
		SUCCESS = 16,
	}

	public byte inResult;
}
