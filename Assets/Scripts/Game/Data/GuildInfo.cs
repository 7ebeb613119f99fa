/// <summary>A guild's state: leader, level, points and the levels of its guild skills.</summary>
public struct GuildInfo
{
	public int guild_no;
	public string name;
	public string message;
	public int leader_no;
	public int guild_master_no;
	public int alli_no;
	/// <summary>Unix time (seconds) the guild was founded.</summary>
	public long create_date;
	public bool enable;
	public int lv;
	public long gp;
	public int deliveryPoint;
	public long guild_inspection;
	public int extend_member_lv;
	public int garage_lv;
	public int ability_mhp_lv;
	public int ability_msp_lv;
	public int ability_power_lv;
	public int ability_int_lv;
	public int ability_dex_lv;
	public int ability_men_lv;
	public int ability_guard_lv;
	public int ability_gardian_lv;
	public int ability_facility_lv;
}
