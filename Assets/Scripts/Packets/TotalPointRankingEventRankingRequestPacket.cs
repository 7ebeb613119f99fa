/// <summary>
/// A REQ2 request that carries two ints, arg0 and arg1, and its Packet attribute names no reply
/// type.
/// </summary>
[Packet(PacketType.TOTAL_POINT_RANKING_EVENT_RANKING_REQ2)]
public class TotalPointRankingEventRankingRequestPacket : RequestPacket
{
	public int arg0;
	public int arg1;

	public TotalPointRankingEventRankingRequestPacket()
	{
	}

	public TotalPointRankingEventRankingRequestPacket(int arg0, int arg1)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
	}
}
