/*
 * Matches items that have at least one positive number in their slot array; a null array, or one
 * holding only zeros or negatives, does not match.
 */
using UnityEngine;

/// <summary>
/// スロットで絞り込む為の検索条件クラス。
/// </summary>
public class ItemFindRuleSlot : ItemFindRule
{
	public ItemFindRuleSlot() : base()
	{
	}

	/// <summary>
	/// 与えられたItemInfo情報のスロットに装備なされているかどうかを返す。
	/// </summary>
	/// <param name="item"></param>
	public override bool IsOK(FullItemInfo item)
	{
		if (item.extend_item_noS == null)
		{
			return false;
		}

		var item_noS = item.extend_item_noS;
		for (int i = 0; i < item_noS.Length; i++ )
		{
			int tmp = item_noS[i];
			if (tmp > 0)
			{
				return true;
			}
		}
		return false;
	}
}
