/// <summary>One member of a guild.</summary>
public struct GuildMemberInfo
{
	public int charactor_no;
	public string name;
	public int lv;
	public int job_no;
	/// <summary>1 for a sub-leader (GuildSubLeaeder.GuildSubLeaederEnum.SUB_LEADER).</summary>
	public int sub_leader_flg;
	/// <summary>Whether the member may scout new members.</summary>
	public bool permission_scout;
	public bool login_active;
	public int login_channel;
	public System.DateTime login_date;
	public long total_payment_new;
}
