/// <summary>
/// Takes no arguments; the reply gives experience, job experience and drop percentages, each for a
/// full party and for a link buff.
/// </summary>
[Packet(PacketType.PARTY_GET_BONUS_INFO_REQ, typeof(PartyGetBonusInfoResponse))]
public class PartyGetBonusInfoRequest : RequestPacket
{
	public PartyGetBonusInfoRequest()
	{
	}
}

[Packet(PacketType.PARTY_GET_BONUS_INFO_RES)]
public class PartyGetBonusInfoResponse : ResponsePacket
{
	public int fullPartyExpPercentage;
	public int linkBuffExpPercentage;
	public int fullPartyJobExpPercentage;
	public int linkBuffJobExpPercentage;
	public int fullPartyDropPercentage;
	public int linkBuffDropPercentage;
}
