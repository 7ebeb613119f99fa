/// <summary>
/// Login request naming a destination server id; the attribute declares no reply type.
/// </summary>
[Packet(PacketType.LOGIN_REQ)]
public class LoginRequestPacket : RequestPacket
{
	public int dst_server_id;

	public LoginRequestPacket()
	{
	}
}
