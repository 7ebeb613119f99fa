/// <summary>
/// Sends two ints with a flag and receives an array of MemberInfo, each holding a name with
/// character, job and level numbers.
/// </summary>
[Packet(PacketType.TECHNICAL_BATTLE_GUILD_MEMBER_LIST_REQ, typeof(TechnicalBattleGuildMemberListResponsePacket))]
public class TechnicalBattleGuildMemberListRequest : RequestPacket
{
	public int value1;
	public int value2;
	public bool flag;

	/// <summary>
	/// Leaves value1 and value2 at 0 and flag false.
	/// </summary>
	public TechnicalBattleGuildMemberListRequest()
	{
	}

	public TechnicalBattleGuildMemberListRequest(int value1, int value2, bool flag)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.flag = flag;
	}
}

[Packet(PacketType.TECHNICAL_BATTLE_GUILD_MEMBER_LIST_RES)]
public class TechnicalBattleGuildMemberListResponsePacket : ResponsePacket
{
	/// <summary>
	/// MemberInfo is a class, so an array element can be null, and an unset name is null while an
	/// unset number is 0.
	/// </summary>
	public class MemberInfo
	{
		public string name;
		public int character_no;
		public int job_no;
		public int character_level;
	}

	/// <summary>
	/// TechnicalBattleGuildMemberRequestPacket names this same reply type.
	/// </summary>
	public TechnicalBattleGuildMemberListResponsePacket.MemberInfo[] infoS;
}
