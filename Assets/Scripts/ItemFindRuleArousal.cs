using UnityEngine;

/// <summary>
/// 覚醒状態で絞り込む為の検索条件クラス。
/// </summary>
public class ItemFindRuleArousal : ItemFindRule
{
	public ItemFindRuleArousal() : base()
	{
	}

	/// <summary>
	/// 与えられたItemInfo情報の覚醒回数値が0より大きいかどうかを返す。
	/// </summary>
	/// <param name="item"></param>
	public override bool IsOK(FullItemInfo item)
	{
		// A null awakening count counts as not awakened rather than throwing.
		return item.arousal_count != null && item.arousal_count.Value > 0;
	}
}
