[Packet(PacketType.TWEET_BUFF_WORDING_REQ, typeof(TweetBuffWordingResponsePacket))]
public class TweetBuffWordingRequestPacket : RequestPacket
{
	/// <summary>The buff whose wording is asked for; 0 for the current one.</summary>
	public uint buffId;

	public TweetBuffWordingRequestPacket()
	{
	}

	public TweetBuffWordingRequestPacket(uint buffId)
	{
		this.buffId = buffId;
	}
}

[Packet(PacketType.TWEET_BUFF_WORDING_RES)]
public class TweetBuffWordingResponsePacket : ResponsePacket
{
	public string wording;
}
