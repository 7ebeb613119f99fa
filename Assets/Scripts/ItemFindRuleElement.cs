using UnityEngine;

/// <summary>
/// 与えられたItemInfo情報の属性実有無を調べ、絞り込む為の検索条件クラス。
/// </summary>
public class ItemFindRuleElement : ItemFindRule
{
	public ItemFindRuleElement() : base()
	{
	}

	/// <summary>
	/// 与えられたItemInfo情報を元に、属性が設定されているかどうかを返す。
	/// </summary>
	/// <param name="item"></param>
	public override bool IsOK(FullItemInfo item)
	{
		// Only the last decimal digit is tested, e.g. 1203 matches and 1200 does not. A negative
		// number never matches, since C# remainder keeps the sign.
		return item.element_item_no % 10 > 0;
	}
}
