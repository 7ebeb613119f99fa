/// <summary>Result of one defense event battle: score, missions and rewards.</summary>
public class DefenseResult
{
	public class Mission
	{
		public int id;
		public bool clear;
		public int score;
	}

	public class RewardItem
	{
		public int id;
		public int cnt;
		/// <summary>Where the item went: bag, garage, or by mail when both were full.</summary>
		public bool sendBag;
		public bool sendGarage;
		public bool sendMail;
	}

	public int rank;
	public int score;
	public int baseScore;
	public int reward_exp;
	public int reward_jexp;
	public Mission[] missionS;
	public RewardItem[] reward_itemS;
}
