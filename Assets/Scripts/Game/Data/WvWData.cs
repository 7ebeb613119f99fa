/// <summary>Score of one force (faction) in the world-versus-world battle.</summary>
public class WvWForceInfo
{
	public int force_no;
	public int today_score;
	public int total_score;
}

/// <summary>Which force holds one area of the world-versus-world map.</summary>
public struct WvWAreaInfo
{
	public int id;
	public int field_no;
	public int force_no;
}

/// <summary>The team of the character copied to the world-versus-world server.</summary>
public struct WvwSimpleCopyCharacterInfo
{
	public int team_no;
	/// <summary>How many times the team may still be changed.</summary>
	public int count_of_team_no_changeable;
	/// <summary>The copy's character number, and the siege field it stands on.</summary>
	public int player_no;
	public int field_no;
}
