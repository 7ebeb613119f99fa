/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct TechnicalBattleRankingMulti
{
	public int score;
	public Info[] memberS;

	/// <summary>One member of the party.</summary>
	public struct Info
	{
		public int character_no;
		public string name;
		public int job_no;
		public int level;
	}
}
