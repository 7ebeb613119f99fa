/// <summary>
/// A request with no fields. Its reply carries a CharSpecialBonusInfo together with a seat number.
/// </summary>
[Packet(PacketType.CHAR_SPECIAL_BONUS_INFO_REQ, typeof(CharSpecialBonusInfoResponsePacket))]
public class CharSpecialBonusInfoRequest : RequestPacket
{
	public CharSpecialBonusInfoRequest()
	{
	}
}

[Packet(PacketType.CHAR_SPECIAL_BONUS_INFO_RES)]
public class CharSpecialBonusInfoResponsePacket : ResponsePacket
{
	public CharSpecialBonusInfo char_special_bonus_info;
	public SeatNo seat_no;
}
