/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct GuildSkillInfo
{
	public int skill_no;
	/// <summary>Time left of an active skill.</summary>
	public int enable_time;
}
