/// <summary>
/// Sends one int under CHALLENGE_ITEM_PAY_REQ. The reply carries only an int err_code.
/// </summary>
[Packet(PacketType.CHALLENGE_ITEM_PAY_REQ, typeof(ChallengeItemPayResponse))]
public class ChallengeItemPayRequest : RequestPacket
{
	public int value;

	public ChallengeItemPayRequest()
	{
	}

	public ChallengeItemPayRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.CHALLENGE_ITEM_PAY_RES)]
public class ChallengeItemPayResponse : ResponsePacket
{
	public int err_code;
}
