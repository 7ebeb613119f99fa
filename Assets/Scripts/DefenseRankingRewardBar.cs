/*
 * Fills one reward row with a rank label and a line-per-item list of rewards, then stretches the
 * background to fit that list. Awake records the background's starting Y scale as the base height.
 * Each stretch is therefore computed from that base rather than from an already stretched size.
 */
using System.Text;
using UnityEngine;

public class DefenseRankingRewardBar : MonoBehaviour
{
	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private UILabel _rankLabel;

	[SerializeField]
	private UILabel _rewardLabel;

	private UISprite background => _background;

	private UILabel rankLabel => _rankLabel;

	private UILabel rewardLabel => _rewardLabel;

	/// <summary>
	/// One text line's height is taken as the reward label's local Y scale.
	/// </summary>
	private float labelHeight => rewardLabel.transform.localScale.y;

	private float defaultHeight { get; set; }

	public float barHeight
	{
		get
		{
			return background.transform.localScale.y;
		}
		set
		{
			background.transform.SetLocalScaleY(value);
		}
	}

	private void Awake()
	{
		defaultHeight = barHeight;
	}

	public void SetRewardInfo(DefenseRankingRewardElement reward)
	{
		// Differing bounds use the two-value range format; equal bounds use the single-rank
		// format.
		if (reward.reward_min_rank != reward.reward_max_rank)
		{
			rankLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EndlessBattleWindow_46), reward.reward_min_rank, reward.reward_max_rank);
		}
		else
		{
			rankLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EndlessBattleWindow_9), reward.reward_min_rank);
		}
		int itemCount = 0;
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < reward.item.Length; i++)
		{
			// A zero item id ends the list, so any entries after the first zero are ignored.
			if (reward.item[i] == 0)
			{
				break;
			}
			itemCount++;
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(reward.item[i]);
			// A line break goes before every item but the first, so the text has no trailing blank
			// line.
			if (itemCount > 1)
			{
				stringBuilder.AppendLine();
			}
			stringBuilder.AppendFormat(StringTable.GetStringTable(StringTable.TableData.EndlessBattleWindow_14), itemElement.jpName, reward.item_num[i]);
		}
		rewardLabel.text = stringBuilder.ToString();
		if (itemCount > 1)
		{
			// With a base of 60 and a label height of 20, three items give 60 + 20 * 2 = 100. With
			// one item or none, the height is left unchanged.
			barHeight = defaultHeight + labelHeight * (float)(itemCount - 1);
		}
	}
}
