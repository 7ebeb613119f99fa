/// <summary>
/// Sends one sport number and names SportGetWillResponse, declared on its own, as the reply type.
/// </summary>
[Packet(PacketType.SPORT_GET_MEMBER_WILL_REQ, typeof(SportGetWillResponse))]
public class SportGetMemberWillRequest : RequestPacket
{
	public int sportno;

	/// <summary>
	/// Leaves sportno at 0 until it is set.
	/// </summary>
	public SportGetMemberWillRequest()
	{
	}

	public SportGetMemberWillRequest(int sportno)
	{
		this.sportno = sportno;
	}
}
