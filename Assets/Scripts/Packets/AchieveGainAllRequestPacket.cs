/// <summary>
/// A claim-all variant whose bool is named to_garage; it reuses the reply class of
/// AchieveGainAllRequest.
/// </summary>
[Packet(PacketType.ACHIEVE_GAIN_ALL_REQ2, typeof(AchieveGainAllResponsePacket))]
public class AchieveGainAllRequestPacket : RequestPacket
{
	public bool to_garage;

	public AchieveGainAllRequestPacket(bool to_garage)
	{
		this.to_garage = to_garage;
	}

	public AchieveGainAllRequestPacket()
	{
	}
}
