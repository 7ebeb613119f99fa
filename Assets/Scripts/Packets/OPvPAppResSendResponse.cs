/// <summary>
/// Reply to OPvPAnsAppResultSendRequest, holding only the call's ServerApiResult.
/// </summary>
[Packet(PacketType.O_PV_P_APP_RES_SEND_RES)]
public class OPvPAppResSendResponse : ResponsePacket
{
	public ServerApiResult result;
}
