/// <summary>
/// Sends an item unique number and a short count. The reply answers with a code from the nested
/// Result enum.
/// </summary>
[Packet(PacketType.INVENTORY_DUMP_REQ, typeof(InventoryDumpResponsePacket))]
public class InventoryDumpRequestPacket : RequestPacket
{
	public long itemUniqueNo;
	public short m_NowCount;

	public InventoryDumpRequestPacket()
	{
	}

	public InventoryDumpRequestPacket(long itemUniqueNo, short m_NowCount)
	{
		this.itemUniqueNo = itemUniqueNo;
		this.m_NowCount = m_NowCount;
	}
}

[Packet(PacketType.INVENTORY_DUMP_RES)]
public class InventoryDumpResponsePacket : ResponsePacket
{
	public enum Result
	{
		Success,
		ItemBattleLocking,
		ItemEquiped,
		InsufficientInventorySpace,
		eNO_ITEM,
		eELEMENT_LEGENDARY_WEAPON,
		eELEMENT_SPECIAL_CLOTH,
		/// <summary>
		/// eSUCCESS and SUCCESS are aliases of Success, all with value 0.
		/// </summary>
		eSUCCESS = Success,
		SUCCESS = Success,
		/// <summary>
		/// Numbering continues from SUCCESS (0), so P_E_IN_BATTLE is 1, P_E_TRADE_ITEM 2 and
		/// SUCCESS_REVIVAL 3. These equal ItemBattleLocking, ItemEquiped and
		/// InsufficientInventorySpace, so each pair compares equal.
		/// </summary>
		P_E_IN_BATTLE,
		P_E_TRADE_ITEM,
		SUCCESS_REVIVAL,
	}

	public InventoryDumpResponsePacket.Result inResult;
}
