/// <summary>
/// Sends nothing and receives a rank id, counts of defeated players and of destroyed obelisks and
/// cores, and PlayRankTime.
/// </summary>
[Packet(PacketType.WV_W_GET_RANK_INFO_REQ, typeof(WvWGetRankInfoResponsePacket))]
public class WvWGetRankInfoRequestPacket : RequestPacket
{
	public WvWGetRankInfoRequestPacket()
	{
	}
}

[Packet(PacketType.WV_W_GET_RANK_INFO_RES)]
public class WvWGetRankInfoResponsePacket : ResponsePacket
{
	public int RankId;
	public int DefeatPlayerCount;
	public int DestroyObeliskCount;
	public int DestroyCoreCount;
	public int PlayRankTime;
}
