/// <summary>
/// Sends nothing and receives a ServerApiResult in TweetBuffUseResponsePacket.
/// </summary>
[Packet(PacketType.TWEET_BUFF_USE_REQ, typeof(TweetBuffUseResponsePacket))]
public class TweetBuffUseRequestPacket : RequestPacket
{
	public TweetBuffUseRequestPacket()
	{
	}
}

[Packet(PacketType.TWEET_BUFF_USE_RES)]
public class TweetBuffUseResponsePacket : ResponsePacket
{
	public ServerApiResult result;
}
