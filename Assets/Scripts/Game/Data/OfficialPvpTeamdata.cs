/// <summary>
/// One team of the official PvP tournament (also used for a guild's entry in the GvG one), as
/// the tournament replies carry it.
/// </summary>
public struct OfficialPvpTeamdata
{
	public int team_no;
	public string team_name;
	public int leader_no;
	public string leader_name;
	public int member_num;
	public int score;
	public int final_score;
	public int round_no;
	/// <summary>1 while the team is recruiting members.</summary>
	public int rec_flg;
	/// <summary>0 until the team has reached the final round.</summary>
	public int final_flg;

	public static OfficialPvpTeamdata Create(OffisialPvPGetTeaminfoResponse response)
	{
		return response.infoS;
	}

	public static OfficialPvpTeamdata Create(OGvGGetGuildResponse response)
	{
		return response.info;
	}

	public static OfficialPvpTeamdata[] Create(OfficialPvpTeamdata[] teams)
	{
		return (teams != null) ? (OfficialPvpTeamdata[])teams.Clone() : new OfficialPvpTeamdata[0];
	}
}
