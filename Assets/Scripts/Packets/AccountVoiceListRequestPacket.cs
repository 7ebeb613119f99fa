/// <summary>
/// Requests the account's voice list with an empty request body; the paired reply carries two int
/// arrays, ret and voice_id.
/// </summary>
[Packet(PacketType.ACCOUNT_VOICE_LIST_REQ, typeof(AccountVoiceListResponsePacket))]
public class AccountVoiceListRequestPacket : RequestPacket
{
	public AccountVoiceListRequestPacket()
	{
	}
}

[Packet(PacketType.ACCOUNT_VOICE_LIST_RES)]
public class AccountVoiceListResponsePacket : ResponsePacket
{
	public int[] ret;
	public int[] voice_id;
}
