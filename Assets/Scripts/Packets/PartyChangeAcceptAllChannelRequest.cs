/// <summary>
/// Sends party accept settings and names no reply type: a flag, an amount, level and reincarnation
/// ranges, and two strings, all set by the full constructor in field order.
/// </summary>
[Packet(PacketType.PARTY_CHANGE_ACCEPT_ALL_CHANNEL_REQ)]
public class PartyChangeAcceptAllChannelRequest : RequestPacket
{
	public bool arg0;
	public int amountNum;
	/// <summary>
	/// Min and max bounds are stored as given; nothing here checks that min is not above max.
	/// </summary>
	public int limitLevelMin;
	public int limitLevelMax;
	public string Empty;
	public string arg5;
	public int limitReincarnationMin;
	public int limitReincarnationMax;

	public PartyChangeAcceptAllChannelRequest()
	{
	}

	public PartyChangeAcceptAllChannelRequest(bool arg0, int amountNum, int limitLevelMin, int limitLevelMax, string Empty, string arg5, int limitReincarnationMin, int limitReincarnationMax)
	{
		this.arg0 = arg0;
		this.amountNum = amountNum;
		this.limitLevelMin = limitLevelMin;
		this.limitLevelMax = limitLevelMax;
		this.Empty = Empty;
		this.arg5 = arg5;
		this.limitReincarnationMin = limitReincarnationMin;
		this.limitReincarnationMax = limitReincarnationMax;
	}
}
