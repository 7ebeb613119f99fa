/// <summary>
/// Asks to expel the player tgt_playerNo; no reply type is named.
/// </summary>
[Packet(PacketType.PARTY_EXPEL_REQ)]
public class PartyExpelRequest : RequestPacket
{
	public int tgt_playerNo;

	public PartyExpelRequest()
	{
	}

	public PartyExpelRequest(int tgt_playerNo)
	{
		this.tgt_playerNo = tgt_playerNo;
	}
}
