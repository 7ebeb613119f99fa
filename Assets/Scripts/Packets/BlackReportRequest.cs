/// <summary>
/// Sends a player id and two text strings under BLACK_REPORT_REQ. The reply carries a
/// ServerApiResult, returned by GetApiResultInfo.
/// </summary>
[Packet(PacketType.BLACK_REPORT_REQ, typeof(BlackReportResponsePacket))]
public class BlackReportRequest : RequestPacket
{
	public int playerId;
	public string text1;
	public string text2;

	public BlackReportRequest()
	{
	}

	/// <summary>
	/// Both texts are stored as given. Null or empty strings are not checked here.
	/// </summary>
	public BlackReportRequest(int playerId, string text1, string text2)
	{
		this.playerId = playerId;
		this.text1 = text1;
		this.text2 = text2;
	}
}

[Packet(PacketType.BLACK_REPORT_RES)]
public class BlackReportResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResultInfo()
	{
		return result;
	}
}
