/// <summary>
/// Sends one int value and receives a ServerApiResult.
/// </summary>
[Packet(PacketType.USER_RAID_ACCEPT_REQ, typeof(UserRaidAcceptResponsePacket))]
public class UserRaidAcceptRequestPacket : RequestPacket
{
	public int value;

	/// <summary>
	/// Leaves value at 0.
	/// </summary>
	public UserRaidAcceptRequestPacket()
	{
	}

	public UserRaidAcceptRequestPacket(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.USER_RAID_ACCEPT_RES)]
public class UserRaidAcceptResponsePacket : ResponsePacket
{
	public ServerApiResult result;
}
