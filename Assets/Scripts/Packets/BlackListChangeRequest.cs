/// <summary>
/// Sends a player id and an on/off flag under BLACK_LIST_CHANGE_REQ. The reply,
/// BlackListChangeResponsePacket, carries a ServerApiResult that GetApiResultInfo returns.
/// </summary>
[Packet(PacketType.BLACK_LIST_CHANGE_REQ, typeof(BlackListChangeResponsePacket))]
public class BlackListChangeRequest : RequestPacket
{
	public int playerId;
	public bool flag;

	public BlackListChangeRequest()
	{
	}

	public BlackListChangeRequest(int playerId, bool flag)
	{
		this.playerId = playerId;
		this.flag = flag;
	}
}

[Packet(PacketType.BLACK_LIST_CHANGE_RES)]
public class BlackListChangeResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Returns result as read. BlackReportResponsePacket uses the same accessor name.
	/// </summary>
	public ServerApiResult GetApiResultInfo()
	{
		return result;
	}
}
