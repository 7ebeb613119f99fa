namespace QuestUtilInfo
{
	/// <summary>One item handed in for a world quest: which item, from the bag or the garage, and how many (QuestWorldItemSendRequest).</summary>
	public class WorldItemSendInfo
	{
		public long uniqueID;
		public bool isGarage;
		public int itemCount;
	}
}
