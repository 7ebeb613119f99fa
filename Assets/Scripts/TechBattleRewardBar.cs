/*
 * Fills the rank and reward labels of one ranking reward row. The rank text comes from one of two
 * format strings, and the reward text from the item's name and count.
 */
using UnityEngine;

public partial class TechBattleRewardBar : MonoBehaviour
{
	[SerializeField] private UILabel m_RankLabel;
	[SerializeField] private UILabel m_RewardLabel;

	#region Functions

	public void SetRewardInfo(TechnicalBattleRankingRewardElement.RankingReward reward)
	{
		// A single-rank entry, such as min 3 and max 3, shows one rank, while min 4 and max 10
		// shows a range.
		if(reward.minRank == reward.maxRank)
			m_RankLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_AGGREGATE_TITLE_REWARD), reward.minRank);
		else
			m_RankLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_REWARD_RANGE), reward.minRank, reward.maxRank);

		// The item id is looked up in the global item data to get the display name.
		ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(reward.itemId);
		m_RewardLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SHOP_LOTTERY_AMOUNT), element.jpName, reward.itemCnt);
	}

	#endregion
}
