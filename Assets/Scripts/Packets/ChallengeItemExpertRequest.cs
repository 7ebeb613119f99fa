/// <summary>
/// Sends a long item id under CHALLENGE_ITEM_EXPERT_REQ. The reply reports a plain int err_code
/// rather than a ServerApiResult.
/// </summary>
[Packet(PacketType.CHALLENGE_ITEM_EXPERT_REQ, typeof(ChallengeItemExpertResponse))]
public class ChallengeItemExpertRequest : RequestPacket
{
	public long itemId;

	public ChallengeItemExpertRequest()
	{
	}

	public ChallengeItemExpertRequest(long itemId)
	{
		this.itemId = itemId;
	}
}

[Packet(PacketType.CHALLENGE_ITEM_EXPERT_RES)]
public class ChallengeItemExpertResponse : ResponsePacket
{
	public int err_code;
}
