/// <summary>
/// Sends nothing and receives a result code together with the raid_uid int.
/// </summary>
[Packet(PacketType.USER_RAID_START_UID_REQ, typeof(UserRaidStartUIDResponsePacket))]
public class UserRaidStartUIDRequest : RequestPacket
{
	public UserRaidStartUIDRequest()
	{
	}
}

[Packet(PacketType.USER_RAID_START_UID_RES)]
public class UserRaidStartUIDResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public int raid_uid;
}
