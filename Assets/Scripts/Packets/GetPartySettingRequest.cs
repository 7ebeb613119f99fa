/// <summary>
/// A request with no fields of its own for party settings. The reply exposes its result code
/// through the Result property and through an implicit conversion to ServerApiResult.
/// </summary>
[Packet(PacketType.GET_PARTY_SETTING_REQ, typeof(GetPartySettingRespons))]
public class GetPartySettingRequest : RequestPacket
{
	public GetPartySettingRequest()
	{
	}
}

[Packet(PacketType.GET_PARTY_SETTING_RES)]
public class GetPartySettingRespons : ResponsePacket
{
	public ServerApiResult result;
	public bool isShareExp;
	public bool isLevelSync;
	public bool IsShareExp;
	public bool IsLevelSync;

	public ServerApiResult Result { get { return result; } }

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GetPartySettingRespons packet)
	{
		// A null reply throws NullReferenceException here, because result is read without a null
		// check.
		return packet.result;
	}
}
