/// <summary>Full state of one PvP/dungeon room: settings, members and teams.</summary>
public struct PvpRoomDetailInfo
{
	public long room_uid;
	public PvpRoomMode roomMode;
	public string roomName;
	public string password;
	public FieldVsRule rule;
	public int rule_option;
	public PvRuleElement.TeamType TeamType;
	public int any_master_id;
	public int mission_no;
	public int map_no;
	public int floor_id;
	public int maximum_join;
	public int limit_lv_min;
	public int limit_lv_max;
	public int limit_reincarnation_count_min;
	public int limit_reincarnation_count_max;
	public bool inspection_ok;
	public long search_no;
	public long team1_search_no;
	public long team2_search_no;
	public int waitTime_sec;
	public int duration_sec;
	public bool finished;
	/// <summary>Seconds into the battle at which it finished.</summary>
	public int finished_time;
	/// <summary>Index into teamInfoS of the winning team; -1 while undecided.</summary>
	public int winTeamIndex;
	public PvpRoomPalyerInfo[] playerInfoS;
	public PvpRoomTeamInfo[] teamInfoS;
}
