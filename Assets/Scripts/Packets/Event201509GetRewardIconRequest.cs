/// <summary>
/// Request carrying char_No and arg0. The one-argument constructor sets only arg0, so char_No stays
/// 0. The reply carries an icon number.
/// </summary>
[Packet(PacketType.EVENT201509_GET_REWARD_ICON_REQ, typeof(Event201509GetRewardIconResponse))]
public class Event201509GetRewardIconRequest : RequestPacket
{
	public int char_No;
	public int arg0;

	public Event201509GetRewardIconRequest(int arg0)
	{
		this.arg0 = arg0;
	}

	public Event201509GetRewardIconRequest()
	{
	}
}

[Packet(PacketType.EVENT201509_GET_REWARD_ICON_RES)]
public class Event201509GetRewardIconResponse : ResponsePacket
{
	public int icon_no;
}
