/// <summary>
/// Reads a member's scout and garage permissions. The reply declares both spellings of each flag:
/// scout_permission and permission_scout, and garage_permission and permission_garage.
/// </summary>
[Packet(PacketType.GUILD_PERMISSION_GET_REQ, typeof(GuildPermissionGetRespons))]
public class GuildPermissionGetRequest : RequestPacket
{
	public long guild_no;
	public int character_no;
	public int charactor_no;

	public GuildPermissionGetRequest()
	{
	}

	/// <summary>
	/// Leaves charactor_no at 0.
	/// </summary>
	public GuildPermissionGetRequest(long guild_no, int character_no)
	{
		this.guild_no = guild_no;
		this.character_no = character_no;
	}

	/// <summary>
	/// Sets only charactor_no; guild_no and character_no stay 0.
	/// </summary>
	public GuildPermissionGetRequest(int charactor_no)
	{
		this.charactor_no = charactor_no;
	}
}

[Packet(PacketType.GUILD_PERMISSION_GET_RES)]
public class GuildPermissionGetRespons : ResponsePacket
{
	public int charactor_no;
	public bool scout_permission;
	public bool garage_permission;
	public int guild_no;
	public bool permission_scout;
	public bool permission_garage;
}
