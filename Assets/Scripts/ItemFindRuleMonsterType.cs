using UnityEngine;

/// <summary>
/// モンスタータイプで絞り込む為の検索条件クラス。
/// </summary>
public class ItemFindRuleMonsterType : ItemFindRule
{
	public ItemFindRuleMonsterType() : base()
	{
	}

	/// <summary>
	/// 与えられたItemInfo情報のモンスタータイプが0より大きいかどうかを返す。
	/// </summary>
	/// <param name="item"></param>
	public override bool IsOK(FullItemInfo item)
	{
		// Zero and negative monster types both count as none.
		return item.monster_type > 0;
	}
}
