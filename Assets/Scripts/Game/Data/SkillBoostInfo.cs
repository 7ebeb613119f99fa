/// <summary>One skill boost item of the server list (skill boost replies).</summary>
public class SkillBoostInfo
{
	/// <summary>The boosted skill.</summary>
	public int skill_item_no;
	/// <summary>True while the boost is cooling down rather than in effect.</summary>
	public bool is_cooldown;
	/// <summary>Length of the boost effect.</summary>
	public int time;
}
