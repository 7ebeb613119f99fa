/// <summary>
/// Creates a guild; the reply exposes its result code through api_result.
/// </summary>
[Packet(PacketType.GUILD_CREATE_REQ, typeof(GuildCreateRespons))]
public class GuildCreateRequest : RequestPacket
{
	public string name;
	public string comment;
	/// <summary>
	/// icon_id is a byte, so it holds only values from 0 to 255.
	/// </summary>
	public byte icon_id;
	public int cost_money;

	public GuildCreateRequest()
	{
	}

	public GuildCreateRequest(string name, string comment, byte icon_id)
	{
		this.name = name;
		this.comment = comment;
		this.icon_id = icon_id;
	}

	/// <summary>
	/// Sets only name and cost_money; comment stays null and icon_id stays 0.
	/// </summary>
	public GuildCreateRequest(string name, int cost_money)
	{
		this.name = name;
		this.cost_money = cost_money;
	}
}

[Packet(PacketType.GUILD_CREATE_RES)]
public class GuildCreateRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
