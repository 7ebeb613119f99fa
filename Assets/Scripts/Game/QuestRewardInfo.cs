/// <summary>
/// Rewards a finished quest granted (QuestFinishResponse.rewardInfo): the unique ids of up to three
/// items put in the bag, 0 where no item was granted.
/// </summary>
public struct QuestRewardInfo
{
	public long reward1_unique;
	public long reward2_unique;
	public long reward3_unique;
}
