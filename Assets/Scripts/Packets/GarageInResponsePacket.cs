namespace Office3
{
	/// <summary>
	/// Notice that an item went into the garage.
	/// </summary>
	[Packet(PacketType.GARAGE_IN_RES)]
	public class GarageInResponsePacket : ResponsePacket
	{
	}
}
