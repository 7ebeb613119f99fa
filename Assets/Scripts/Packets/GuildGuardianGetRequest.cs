/// <summary>
/// Sends one int value. The reply carries a result code, an int new_guardian, and a GuardianGetData
/// record in Info.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_GET_REQ, typeof(GuildGuardianGetResponse))]
public class GuildGuardianGetRequest : RequestPacket
{
	public int value;

	public GuildGuardianGetRequest()
	{
	}

	public GuildGuardianGetRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.GUILD_GUARDIAN_GET_RES)]
public class GuildGuardianGetResponse : ResponsePacket
{
	public ServerApiResult result;
	public int new_guardian;
	public GuardianGetData Info;
}
