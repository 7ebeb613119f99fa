[Packet(PacketType.ACHIVE_ACCOUNT_LIST_REQ, typeof(AchiveAccountListResponse))]
public class AchiveAccountListRequest : RequestPacket
{
	public AchiveAccountListRequest()
	{
	}
}

[Packet(PacketType.ACHIVE_ACCOUNT_LIST_RES)]
public class AchiveAccountListResponse : ResponsePacket
{
	public AchieveClearInfo[] acount_array;
	public AchieveStatus[] status_array;
}
