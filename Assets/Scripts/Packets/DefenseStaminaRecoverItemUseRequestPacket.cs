/// <summary>
/// Second form taking one int; its Packet attribute names no reply type, unlike the first form.
/// </summary>
[Packet(PacketType.DEFENSE_STAMINA_RECOVER_ITEM_USE_REQ2)]
public class DefenseStaminaRecoverItemUseRequestPacket : RequestPacket
{
	public int arg0;

	public DefenseStaminaRecoverItemUseRequestPacket()
	{
	}

	public DefenseStaminaRecoverItemUseRequestPacket(int arg0)
	{
		this.arg0 = arg0;
	}
}
