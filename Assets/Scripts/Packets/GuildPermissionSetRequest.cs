/// <summary>
/// Sets a member's scout and garage permissions; the reply exposes its result code through
/// api_result.
/// </summary>
[Packet(PacketType.GUILD_PERMISSION_SET_REQ, typeof(GuildPermissionSetRespons))]
public class GuildPermissionSetRequest : RequestPacket
{
	public long charactor_no;
	public bool scout_permission;
	public bool garage_permission;
	public long guild_no;

	public GuildPermissionSetRequest()
	{
	}

	/// <summary>
	/// Sets the character and both flags; guild_no stays 0.
	/// </summary>
	public GuildPermissionSetRequest(long charactor_no, bool scout_permission, bool garage_permission)
	{
		this.charactor_no = charactor_no;
		this.scout_permission = scout_permission;
		this.garage_permission = garage_permission;
	}

	/// <summary>
	/// Takes charactor_no as an int and widens it to the long field; garage_permission stays false.
	/// </summary>
	public GuildPermissionSetRequest(long guild_no, int charactor_no, bool scout_permission)
	{
		this.guild_no = guild_no;
		this.charactor_no = charactor_no;
		this.scout_permission = scout_permission;
	}
}

[Packet(PacketType.GUILD_PERMISSION_SET_RES)]
public class GuildPermissionSetRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
