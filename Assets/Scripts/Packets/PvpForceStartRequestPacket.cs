/// <summary>
/// A second force-start request under PVP_FORCE_START_REQ2 that sends one long arg0 and reuses
/// PvpForceStartResponsePacket.
/// </summary>
[Packet(PacketType.PVP_FORCE_START_REQ2, typeof(PvpForceStartResponsePacket))]
public class PvpForceStartRequestPacket : RequestPacket
{
	public long arg0;

	public PvpForceStartRequestPacket()
	{
	}

	public PvpForceStartRequestPacket(long arg0)
	{
		this.arg0 = arg0;
	}
}
