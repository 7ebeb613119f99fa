/// <summary>
/// A request with no fields under CHAR_SPECIAL_BONUS_INFO_REQ2 that expects the same reply type.
/// </summary>
[Packet(PacketType.CHAR_SPECIAL_BONUS_INFO_REQ2, typeof(CharSpecialBonusInfoResponsePacket))]
public class CharSpecialBonusInfoRequestPacket : RequestPacket
{
	public CharSpecialBonusInfoRequestPacket()
	{
	}
}
