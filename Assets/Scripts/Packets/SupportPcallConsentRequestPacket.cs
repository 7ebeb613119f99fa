/// <summary>
/// Sends a history id with an isallow flag and pairs with the empty
/// SupportPcallConsentResponsePacket.
/// </summary>
[Packet(PacketType.SUPPORT_PCALL_CONSENT_REQ, typeof(SupportPcallConsentResponsePacket))]
public class SupportPcallConsentRequestPacket : RequestPacket
{
	/// <summary>
	/// The history id is unsigned, so it ranges from 0 to 4294967295, and the parameterless
	/// constructor leaves it at 0 and isallow false.
	/// </summary>
	public uint historyid;
	public bool isallow;

	public SupportPcallConsentRequestPacket()
	{
	}

	public SupportPcallConsentRequestPacket(uint historyid, bool isallow)
	{
		this.historyid = historyid;
		this.isallow = isallow;
	}
}

[Packet(PacketType.SUPPORT_PCALL_CONSENT_RES)]
public class SupportPcallConsentResponsePacket : ResponsePacket
{
}
