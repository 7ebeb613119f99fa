/// <summary>
/// A field-less request and an equally field-less reply, tied together through the Packet
/// attribute's response type.
/// </summary>
[Packet(PacketType.PLAYER_GACHA_DATA_INIT_REQ, typeof(PlayerGachaDataInitResponsePacket))]
public class PlayerGachaDataInitRequestPacket : RequestPacket
{
	public PlayerGachaDataInitRequestPacket()
	{
	}
}

[Packet(PacketType.PLAYER_GACHA_DATA_INIT_RES)]
public class PlayerGachaDataInitResponsePacket : ResponsePacket
{
}
