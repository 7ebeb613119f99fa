/// <summary>
/// A field-less status request, paired by its Packet attribute with a response type that also
/// declares no fields.
/// </summary>
[Packet(PacketType.PLAYER_GACHA_STATUS_GET_REQ, typeof(PlayerGachaStatusGetResponsePacket))]
public class PlayerGachaStatusGetRequestPacket : RequestPacket
{
	public PlayerGachaStatusGetRequestPacket()
	{
	}
}

[Packet(PacketType.PLAYER_GACHA_STATUS_GET_RES)]
public class PlayerGachaStatusGetResponsePacket : ResponsePacket
{
}
