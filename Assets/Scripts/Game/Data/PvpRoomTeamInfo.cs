/// <summary>One team of a PvP room and its totals.</summary>
public struct PvpRoomTeamInfo
{
	public GameConstants.TeamType team_type;
	public int guild_no;
	public int leader_character_no;
	public int score;
	public int rankingScore;
	public int all_kill_count;
	public int all_dead_count;
}
