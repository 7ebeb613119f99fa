/// <summary>
/// Sends a guardianId with six int values, the same shape as GuildGuardianStUpRequest. The reply
/// adds two strings to its result code.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_ST_UP_CONFIRM_REQ, typeof(GuildGuardianStUpConfirmResponse))]
public class GuildGuardianStUpConfirmRequest : RequestPacket
{
	public long guardianId;
	public int value1;
	public int value2;
	public int value3;
	public int value4;
	public int value5;
	public int value6;

	public GuildGuardianStUpConfirmRequest()
	{
	}

	public GuildGuardianStUpConfirmRequest(long guardianId, int value1, int value2, int value3, int value4, int value5, int value6)
	{
		this.guardianId = guardianId;
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
		this.value4 = value4;
		this.value5 = value5;
		this.value6 = value6;
	}
}

[Packet(PacketType.GUILD_GUARDIAN_ST_UP_CONFIRM_RES)]
public class GuildGuardianStUpConfirmResponse : ResponsePacket
{
	public ServerApiResult result;
	/// <summary>
	/// stUpData and proxy_text arrive as plain strings, and nothing in this class parses them.
	/// </summary>
	public string stUpData;
	public string proxy_text;
}
