/// <summary>
/// Second step of the login sequence (CommonApi login task): the client reports it is ready once the
/// server has moved it to LOGIN_INFORMING.
/// </summary>
[Packet(PacketType.INFORMING_REQ)]
public class InformingRequestPacket : RequestPacket
{
	public int dst_server_id;
}
