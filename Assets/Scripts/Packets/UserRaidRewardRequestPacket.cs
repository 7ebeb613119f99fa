/// <summary>
/// Sends one int value and receives a result code together with a UserRaidRewardInfo.
/// </summary>
[Packet(PacketType.USER_RAID_REWARD_REQ, typeof(UserRaidRewardResponsePacket))]
public class UserRaidRewardRequestPacket : RequestPacket
{
	public int value;

	/// <summary>
	/// Leaves value at 0.
	/// </summary>
	public UserRaidRewardRequestPacket()
	{
	}

	public UserRaidRewardRequestPacket(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.USER_RAID_REWARD_RES)]
public class UserRaidRewardResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public UserRaidRewardInfo reward_info;
}
