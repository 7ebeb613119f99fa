/// <summary>
/// A field-less request answered by a response holding a ServerApiResult and a PvpCountResultScore
/// total_score.
/// </summary>
[Packet(PacketType.PVP_COUNT_RESULT_REQ, typeof(PvpCountResultResponse))]
public class PvpCountResultRequest : RequestPacket
{
	public PvpCountResultRequest()
	{
	}
}

[Packet(PacketType.PVP_COUNT_RESULT_RES)]
public class PvpCountResultResponse : ResponsePacket
{
	public ServerApiResult result;
	public PvpCountResultScore total_score;
}
