[Packet(PacketType.FRIEND_PROMPT_RES)]
public class FriendPromptRespons : ResponsePacket
{
	public int charactor_no;
	public string charactor_name;
	public string message;
}
