/// <summary>
/// Requests the account's emotion list with an empty request body; the paired reply carries two int
/// arrays, ret and emotion_id.
/// </summary>
[Packet(PacketType.ACCOUNT_EMOTION_LIST_REQ, typeof(AccountEmotionListResponsePacket))]
public class AccountEmotionListRequestPacket : RequestPacket
{
	public AccountEmotionListRequestPacket()
	{
	}
}

[Packet(PacketType.ACCOUNT_EMOTION_LIST_RES)]
public class AccountEmotionListResponsePacket : ResponsePacket
{
	public int[] ret;
	public int[] emotion_id;
}
