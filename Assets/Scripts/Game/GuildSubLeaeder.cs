/// <summary>Values of a guild member's sub_leader_flg.</summary>
public static class GuildSubLeaeder
{
	public enum GuildSubLeaederEnum
	{
		/// <summary>The member is a deputy leader (other screens test sub_leader_flg == 1).</summary>
		SUB_LEADER = 1
	}
}
