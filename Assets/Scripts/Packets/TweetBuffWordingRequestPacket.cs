[Packet(PacketType.TWEET_BUFF_WORDING_REQ, typeof(TweetBuffWordingResponsePacket))]
public class TweetBuffWordingRequestPacket : RequestPacket
{
	public TweetBuffWordingRequestPacket()
	{
	}
}

[Packet(PacketType.TWEET_BUFF_WORDING_RES)]
public class TweetBuffWordingResponsePacket : ResponsePacket
{
	public string wording;
}
