/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct GuildSkillInfo
{
	public int skill_no;
	/// <summary>When an active skill's effect ends (no ticks: not in effect).</summary>
	public System.DateTime enable_time;
}
