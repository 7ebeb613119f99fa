/// <summary>
/// Empty request whose reply class declares no fields of its own, so only inherited ResponsePacket
/// members come back.
/// </summary>
[Packet(PacketType.CITY_DATA_GET_REQ, typeof(CityDataGetResponsePacket))]
public class CityDataGetRequestPacket : RequestPacket
{
	public CityDataGetRequestPacket()
	{
	}
}

[Packet(PacketType.CITY_DATA_GET_RES)]
public class CityDataGetResponsePacket : ResponsePacket
{
}
