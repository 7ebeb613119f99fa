/// <summary>
/// Parameterless request answered with a ServerApiResult, an alli_name string and one AllianceApp
/// in info.
/// </summary>
[Packet(PacketType.SIEGE_REC_APP_ANS_REQ, typeof(SiegeRecAppAnsResponse))]
public class SiegeRecAppAnsRequest : RequestPacket
{
	public SiegeRecAppAnsRequest()
	{
	}
}

[Packet(PacketType.SIEGE_REC_APP_ANS_RES)]
public class SiegeRecAppAnsResponse : ResponsePacket
{
	public ServerApiResult result;
	public string alli_name;
	public AllianceApp info;
}
