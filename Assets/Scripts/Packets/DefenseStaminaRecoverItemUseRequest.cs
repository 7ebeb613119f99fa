/// <summary>
/// Uses a stamina recovery item, given by item number. The reply reuses the
/// InventoryUseResponsePacket.Result type rather than a ServerApiResult.
/// </summary>
[Packet(PacketType.DEFENSE_STAMINA_RECOVER_ITEM_USE_REQ, typeof(DefenseStaminaRecoverItemUseResponse))]
public class DefenseStaminaRecoverItemUseRequest : RequestPacket
{
	public int item_no;

	public DefenseStaminaRecoverItemUseRequest(int item_no)
	{
		this.item_no = item_no;
	}

	public DefenseStaminaRecoverItemUseRequest()
	{
	}
}

[Packet(PacketType.DEFENSE_STAMINA_RECOVER_ITEM_USE_RES)]
public class DefenseStaminaRecoverItemUseResponse : ResponsePacket
{
	public InventoryUseResponsePacket.Result result;
}
