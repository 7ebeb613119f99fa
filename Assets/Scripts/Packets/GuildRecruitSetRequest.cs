/// <summary>
/// Sends guild recruitment settings and names GuildRecruitSetRespons as the reply, whose result is
/// also exposed through api_result. Its two constructors fill different fields: one sends guild_no
/// and policy, and the other sends want_class.
/// </summary>
[Packet(PacketType.GUILD_RECRUIT_SET_REQ, typeof(GuildRecruitSetRespons))]
public class GuildRecruitSetRequest : RequestPacket
{
	public int? guild_no;
	public byte amount;
	public short lv_min;
	public short lv_max;
	public string message;
	public int? policy;
	public byte want_class;

	public GuildRecruitSetRequest()
	{
	}

	/// <summary>
	/// Leaves want_class at 0. Either nullable, guild_no or policy, may be passed as null.
	/// </summary>
	public GuildRecruitSetRequest(int? guild_no, byte amount, short lv_min, short lv_max, string message, int? policy)
	{
		this.guild_no = guild_no;
		this.amount = amount;
		this.lv_min = lv_min;
		this.lv_max = lv_max;
		this.message = message;
		this.policy = policy;
	}

	/// <summary>
	/// Leaves guild_no and policy null and sets want_class.
	/// </summary>
	public GuildRecruitSetRequest(byte amount, short lv_min, short lv_max, string message, byte want_class)
	{
		this.amount = amount;
		this.lv_min = lv_min;
		this.lv_max = lv_max;
		this.message = message;
		this.want_class = want_class;
	}
}

[Packet(PacketType.GUILD_RECRUIT_SET_RES)]
public class GuildRecruitSetRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
