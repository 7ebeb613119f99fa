/// <summary>One member of a PvP/dungeon room and the member's score in it.</summary>
public struct PvpRoomPalyerInfo
{
	/// <summary>League points a league battle gave the member, and what they were made of.</summary>
	public struct LeagueExtention
	{
		public int getBaseLP;
		public int rankBonusLP;
		public int diffRankBonusLP;
		public int getTotalLP;
		/// <summary>Multipliers from the number of members and from a chance battle (1 when none).</summary>
		public float personNumBonus;
		public float chanceBonus;
		public bool rankUp;
		public bool rankDown;
	}

	public int character_no;
	public string name;
	public int base_lv;
	public int feature_no;
	public GameConstants.TeamType team_type;
	public int score;
	public int rankingScore;
	public int all_kill_count;
	public int all_dead_count;
	public LeagueExtention leagueExtention;
}
