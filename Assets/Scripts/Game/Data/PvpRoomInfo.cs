/// <summary>One room of a PvP/dungeon room list (room list responses).</summary>
public struct PvpRoomInfo
{
	public long room_uid;
	public string roomName;
	public string comment;
	public FieldVsRule rule;
	public PvRuleElement.TeamType teamType;
	public int mission_no;
	public int campaign_id;
	public int display_no;
	public int current_join;
	public int maximum_join;
	public int team_amount;
	public bool has_password;
	public int waitTime_sec;
	public int duration_sec;
	/// <summary>Seconds left of the room's play time.</summary>
	public int rest_time_sec;
	public int map_no;
	/// <summary>Members a team can hold.</summary>
	public int team_capacity;
}
