/// <summary>One team entry of the defense event ranking.</summary>
public class DefenseRanking
{
	/// <summary>One member of a ranked team.</summary>
	public class CharaInfo
	{
		public int character_no;
		public string name;
		public int level;
		public int job_no;
		/// <summary>The member chose not to be shown by name.</summary>
		public bool isDisableDispType;
	}

	/// <summary>Key of the team's record; 0 when there is none.</summary>
	public int dataNo;
	public int rankingRank;
	public int score;
	/// <summary>The team's first member (its leader), shown on the team bar.</summary>
	public CharaInfo firstCharaInfo;
}
