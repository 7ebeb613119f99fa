/// <summary>
/// Applies for a campaign by its number; the reply exposes the ServerApiResult as a field and
/// through the read-only Result property.
/// </summary>
[Packet(PacketType.APPLY_CAMPAIGN_REQ, typeof(ApplyCampaignResponsePacket))]
public class ApplyCampaignRequestPacket : RequestPacket
{
	public int campaignNo;

	public ApplyCampaignRequestPacket()
	{
	}

	public ApplyCampaignRequestPacket(int campaignNo)
	{
		this.campaignNo = campaignNo;
	}
}

[Packet(PacketType.APPLY_CAMPAIGN_RES)]
public class ApplyCampaignResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
