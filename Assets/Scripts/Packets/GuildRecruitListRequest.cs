/// <summary>
/// Pages the guild recruit list from start_index. The reply holds GuildRecruitInfo arrays and two
/// bool flags, remnants and exist_next.
/// </summary>
[Packet(PacketType.GUILD_RECRUIT_LIST_REQ, typeof(GuildRecruitListRespons))]
public class GuildRecruitListRequest : RequestPacket
{
	public int start_index;
	public bool is_levele_check;

	public GuildRecruitListRequest(int start_index, bool is_levele_check)
	{
		this.start_index = start_index;
		this.is_levele_check = is_levele_check;
	}

	/// <summary>
	/// Same as passing false for is_levele_check.
	/// </summary>
	public GuildRecruitListRequest(int start_index)
	{
		this.start_index = start_index;
	}

	public GuildRecruitListRequest()
	{
	}
}

[Packet(PacketType.GUILD_RECRUIT_LIST_RES)]
public class GuildRecruitListRespons : ResponsePacket
{
	/// <summary>
	/// Lets serializers that honour System.Serializable handle GuildRecruitInfo; the other nested
	/// record types here lack this attribute.
	/// </summary>
	[System.Serializable]
	public class GuildRecruitInfo
	{
		public int guild_no;
		public int policy;
		public int min_lv;
		public int max_lv;
		public string message;
		public string name;
		public int guild_master_no;
	}

	public GuildRecruitListRespons.GuildRecruitInfo[] list;
	public bool remnants;
	public GuildRecruitListRespons.GuildRecruitInfo[] infoS;
	public bool exist_next;
}
