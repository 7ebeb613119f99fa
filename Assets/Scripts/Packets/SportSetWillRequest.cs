/// <summary>
/// Sends a sport number with a willok flag and pairs with the empty SportSetWillResponse.
/// </summary>
[Packet(PacketType.SPORT_SET_WILL_REQ, typeof(SportSetWillResponse))]
public class SportSetWillRequest : RequestPacket
{
	public int sportno;
	public bool willok;

	/// <summary>
	/// Leaves sportno at 0 and willok false.
	/// </summary>
	public SportSetWillRequest()
	{
	}

	public SportSetWillRequest(int sportno, bool willok)
	{
		this.sportno = sportno;
		this.willok = willok;
	}
}

[Packet(PacketType.SPORT_SET_WILL_RES)]
public class SportSetWillResponse : ResponsePacket
{
}
