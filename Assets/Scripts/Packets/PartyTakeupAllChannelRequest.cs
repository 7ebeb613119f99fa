/// <summary>
/// Asks to take up seatNo with a text and a leader_no, all set by the full constructor; the reply's
/// result is a plain int.
/// </summary>
[Packet(PacketType.PARTY_TAKEUP_ALL_CHANNEL_REQ, typeof(PartyTakeupAllChannelResponse))]
public class PartyTakeupAllChannelRequest : RequestPacket
{
	public int seatNo;
	public string text;
	public int leader_no;

	public PartyTakeupAllChannelRequest()
	{
	}

	public PartyTakeupAllChannelRequest(int seatNo, string text, int leader_no)
	{
		this.seatNo = seatNo;
		this.text = text;
		this.leader_no = leader_no;
	}
}

[Packet(PacketType.PARTY_TAKEUP_ALL_CHANNEL_RES)]
public class PartyTakeupAllChannelResponse : ResponsePacket
{
	public int result;
}
