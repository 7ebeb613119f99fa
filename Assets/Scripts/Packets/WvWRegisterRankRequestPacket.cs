/// <summary>
/// Rank registration request carrying one rank_id, with a response exposing its ServerApiResult
/// both as a Result property and through GetApiResult, unlike siblings that convert implicitly.
/// </summary>
[Packet(PacketType.WV_W_REGISTER_RANK_REQ, typeof(WvWRegisterRankResponsePacket))]
public class WvWRegisterRankRequestPacket : RequestPacket
{
	public int rank_id;

	public WvWRegisterRankRequestPacket()
	{
	}

	public WvWRegisterRankRequestPacket(int rank_id)
	{
		this.rank_id = rank_id;
	}
}

[Packet(PacketType.WV_W_REGISTER_RANK_RES)]
public class WvWRegisterRankResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
