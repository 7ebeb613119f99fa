/// <summary>
/// Sends a uint badge id under BADGE_RELEASE_REQ. The reply type BadgeReleaseResponsePacket
/// declares no fields of its own.
/// </summary>
[Packet(PacketType.BADGE_RELEASE_REQ, typeof(BadgeReleaseResponsePacket))]
public class BadgeReleaseRequestPacket : RequestPacket
{
	public uint badgeId;

	public BadgeReleaseRequestPacket()
	{
	}

	public BadgeReleaseRequestPacket(uint badgeId)
	{
		this.badgeId = badgeId;
	}
}

[Packet(PacketType.BADGE_RELEASE_RES)]
public class BadgeReleaseResponsePacket : ResponsePacket
{
}
