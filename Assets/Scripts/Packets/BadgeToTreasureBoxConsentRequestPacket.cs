/// <summary>
/// Sends a badge id and an action id under BADGE_TO_TREASURE_BOX_CONSENT_REQ. The reply type
/// declares no fields.
/// </summary>
[Packet(PacketType.BADGE_TO_TREASURE_BOX_CONSENT_REQ, typeof(BadgeToTreasureBoxConsentResponsePacket))]
public class BadgeToTreasureBoxConsentRequestPacket : RequestPacket
{
	/// <summary>
	/// A ulong here, while BadgeReleaseRequestPacket holds its badge id as a uint.
	/// </summary>
	public ulong badgeid;
	public uint actionid;

	public BadgeToTreasureBoxConsentRequestPacket()
	{
	}

	public BadgeToTreasureBoxConsentRequestPacket(ulong badgeid, uint actionid)
	{
		this.badgeid = badgeid;
		this.actionid = actionid;
	}
}

[Packet(PacketType.BADGE_TO_TREASURE_BOX_CONSENT_RES)]
public class BadgeToTreasureBoxConsentResponsePacket : ResponsePacket
{
}
