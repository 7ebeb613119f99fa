/// <summary>
/// Sends one int value and up to three int arrays; the reply carries only a result code.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_FACILITY_UP_REQ, typeof(GuildGuardianFacilityUpResponse))]
public class GuildGuardianFacilityUpRequest : RequestPacket
{
	public int value;
	public int[] values1;
	public int[] values2;
	public int[] values3;

	public GuildGuardianFacilityUpRequest()
	{
	}

	/// <summary>
	/// The arrays are stored as given, not copied, so later changes the caller makes to them show
	/// in this request.
	/// </summary>
	public GuildGuardianFacilityUpRequest(int value, int[] values1, int[] values2, int[] values3)
	{
		this.value = value;
		this.values1 = values1;
		this.values2 = values2;
		this.values3 = values3;
	}

	/// <summary>
	/// Leaves values3 null, whereas the four-argument form sets it.
	/// </summary>
	public GuildGuardianFacilityUpRequest(int value, int[] values1, int[] values2)
	{
		this.value = value;
		this.values1 = values1;
		this.values2 = values2;
	}
}

[Packet(PacketType.GUILD_GUARDIAN_FACILITY_UP_RES)]
public class GuildGuardianFacilityUpResponse : ResponsePacket
{
	public ServerApiResult result;
}
