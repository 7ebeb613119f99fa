/// <summary>
/// A request sending one integer id, paired with a response that returns only a ServerApiResult.
/// The parameterless constructor leaves id at 0.
/// </summary>
[Packet(PacketType.PRESET_PV_P_WORLD_OVER_COPY_REQ, typeof(PresetPvPWorldOverCopyResponsePacket))]
public class PresetPvPWorldOverCopyRequestPacket : RequestPacket
{
	public int id;

	public PresetPvPWorldOverCopyRequestPacket()
	{
	}

	public PresetPvPWorldOverCopyRequestPacket(int id)
	{
		this.id = id;
	}
}

[Packet(PacketType.PRESET_PV_P_WORLD_OVER_COPY_RES)]
public class PresetPvPWorldOverCopyResponsePacket : ResponsePacket
{
	public ServerApiResult result;
}
