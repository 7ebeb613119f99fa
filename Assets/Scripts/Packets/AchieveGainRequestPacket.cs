/// <summary>
/// A single-claim variant that sends achieve_id and to_garage and is answered by the same reply
/// class as AchieveGainRequest.
/// </summary>
[Packet(PacketType.ACHIEVE_GAIN_REQ2, typeof(AchieveGainResponsePacket))]
public class AchieveGainRequestPacket : RequestPacket
{
	public int achieve_id;
	public bool to_garage;

	public AchieveGainRequestPacket()
	{
	}

	public AchieveGainRequestPacket(int achieve_id, bool to_garage)
	{
		this.achieve_id = achieve_id;
		this.to_garage = to_garage;
	}
}
