/*
 * Fills one reward row's rank label and item label, either from a ranking reward or from a
 * battle-point reward, naming the item through a lookup of its number in the global item data.
 */
using UnityEngine;

public class OfficialPvRewardItemBar : MonoBehaviour
{
    public OfficialPvRewardItemBar()
    {
    }

    public void SetInfo(OfficialPvElement.RankingReward rank_reward)
    {
        // Equal limits mean a single rank, so the one-slot format is used; otherwise upper then
        // lower fill the range format, e.g. 1 and 10.
        if (rank_reward.lank_upper_limit == rank_reward.lank_lower_limit)
        {
            this.TargetRankLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PvRewardRank), rank_reward.lank_upper_limit);
        }
        else
        {
            this.TargetRankLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PvRewardRankRange), rank_reward.lank_upper_limit, rank_reward.lank_lower_limit);
        }
        ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(rank_reward.reward_item_no);
        this.ItemNameLabel.text = element.jpName + "×" + rank_reward.reward_item_num;
    }

    public void SetInfo(OfficialPvElement.BattlePointReward point_reward)
    {
        // The threshold is written directly before a fixed suffix rather than through the string
        // table.
        this.TargetRankLabel.text = point_reward.need_battle_point + "pt報酬";
        ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(point_reward.reward_item_no);
        this.ItemNameLabel.text = element.jpName + "×" + point_reward.reward_item_num;
    }

    /// <summary>
    /// Both labels are set in the inspector and are written by each SetInfo.
    /// </summary>
    [SerializeField]
    private UILabel TargetRankLabel;

    [SerializeField]
    private UILabel ItemNameLabel;
}
