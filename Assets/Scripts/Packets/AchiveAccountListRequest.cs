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
	/// <summary>The clears and states as the server API tasks read them.</summary>
	public AchieveClearInfo[] clearS { get { return acount_array; } }
	public AchieveStatus[] statusS { get { return status_array; } }

	public AchieveClearInfo[] acount_array;
	public AchieveStatus[] status_array;
}
