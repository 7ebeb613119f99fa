/// <summary>
/// Parameterless request paired with RunawayItemUseResponse, which has no fields.
/// </summary>
[Packet(PacketType.RUNAWAY_ITEM_USE_REQ, typeof(RunawayItemUseResponse))]
public class RunawayItemUseRequestPacket : RequestPacket
{
	public RunawayItemUseRequestPacket()
	{
	}
}

[Packet(PacketType.RUNAWAY_ITEM_USE_RES)]
public class RunawayItemUseResponse : ResponsePacket
{
}
