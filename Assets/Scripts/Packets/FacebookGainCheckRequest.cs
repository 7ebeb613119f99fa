/// <summary>
/// Empty request whose reply holds three flags, facebook, google_review and ios_review, each false
/// until set.
/// </summary>
[Packet(PacketType.FACEBOOK_GAIN_CHECK_REQ, typeof(FacebookGainCheckResponse))]
public class FacebookGainCheckRequest : RequestPacket
{
	public FacebookGainCheckRequest()
	{
	}
}

[Packet(PacketType.FACEBOOK_GAIN_CHECK_RES)]
public class FacebookGainCheckResponse : ResponsePacket
{
	public bool facebook;
	public bool google_review;
	public bool ios_review;
}
