/// <summary>
/// Sends a sub-leader change, and the reply's result is read back through ApiResult().
/// </summary>
[Packet(PacketType.GUILD_SET_SUB_LEADER_REQ, typeof(GuildSetSubLeaderResponse))]
public class GuildSetSubLeaderRequest : RequestPacket
{
	public int TargetNo;
	public int value1;
	public int value2;

	/// <summary>
	/// Sets value1 and value2, so TargetNo stays 0 unless assigned.
	/// </summary>
	public GuildSetSubLeaderRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}

	public GuildSetSubLeaderRequest()
	{
	}
}

[Packet(PacketType.GUILD_SET_SUB_LEADER_RES)]
public class GuildSetSubLeaderResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ApiResult()
	{
		return result;
	}
}
