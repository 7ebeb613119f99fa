/// <summary>
/// Invite prompt carrying a character's number and name, a message and a party_no.
/// </summary>
[Packet(PacketType.PARTY_INVITE_PROMPT_RES)]
public class PartyInvitePromptRespons : ResponsePacket
{
	public int charactor_no;
	public string charactor_name;
	public string message;
	public int party_no;
}
