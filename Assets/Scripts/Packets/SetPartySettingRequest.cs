/// <summary>
/// Party setting request with a PARTY_DIVISION and two flags.
/// RequestPacket.MakeSetPartySettingRequestPacket sets only the flags, so a non-zero division needs
/// this class's three-argument constructor or a direct field write.
/// </summary>
[Packet(PacketType.SET_PARTY_SETTING_REQ, typeof(SetPartySettingRespons))]
public class SetPartySettingRequest : RequestPacket
{
	public PARTY_DIVISION partyDivision;
	public bool isShareExp;
	public bool isLevelSync;

	public SetPartySettingRequest()
	{
	}

	public SetPartySettingRequest(PARTY_DIVISION partyDivision, bool isShareExp, bool isLevelSync)
	{
		this.partyDivision = partyDivision;
		this.isShareExp = isShareExp;
		this.isLevelSync = isLevelSync;
	}
}

[Packet(PacketType.SET_PARTY_SETTING_RES)]
public class SetPartySettingRespons : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(SetPartySettingRespons packet)
	{
		// Reads result from the instance, so converting a null reply throws
		// NullReferenceException.
		return packet.result;
	}
}
