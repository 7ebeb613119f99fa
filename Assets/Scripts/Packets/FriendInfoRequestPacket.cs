[Packet(PacketType.FRIEND_INFO_REQ, typeof(FriendInfoResponsePacket))]
public class FriendInfoRequestPacket : RequestPacket
{
	public bool request_login;

	public FriendInfoRequestPacket()
	{
	}
}

[Packet(PacketType.FRIEND_INFO_RES)]
public class FriendInfoResponsePacket : ResponsePacket
{
	public FriendInfo[] friendInfoList;
	public FriendInfo[] infoS;
}
