/// <summary>
/// Reply to opening the hair salon: the lineup it offers.
/// </summary>
[Packet(PacketType.HAIR_SALON_START_RES)]
public class HairSalonStartResponse : ResponsePacket
{
	public class Lineup
	{
	}

	public Lineup lineup;
}
