/*
 * Keeps rules in the order they were added and accepts an item when any rule accepts it, trying
 * the rules in order and stopping at the first match.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// [or]検索条件を用いてアイテムを絞り込む為のFinderクラス。
/// </summary>
public class ItemFinderOr : ItemFinder
{
	/// <summary>
	/// 指定した検索条件Listを保持。
	/// </summary>
	List<ItemFindRule> m_item_find_rules = new List<ItemFindRule>();

	public ItemFinderOr() : base()
	{

	}
	protected ItemFindRule[] item_find_rules
	{
		get
		{
			// ToArray returns a new array, so changing it does not change the stored list.
			return m_item_find_rules.ToArray();
		}
	}

	/// <summary>
	/// 配列に検索条件を追加。
	/// </summary>
	/// <param name="item_find_rule"></param>
	public override void AddItemFindRule(ItemFindRule item_find_rule)
	{
		m_item_find_rules.Add(item_find_rule);
	}

	/// <summary>
	/// 指定したアイテム配列を検索条件に従って絞り込み、絞り込んだ結果の配列を戻り値として返す。
	/// </summary>
	/// <param name="items"></param>
	public override FullItemInfo[] FindItems(FullItemInfo[] items)
	{
		// Array.FindAll keeps the input order; with no rules added, every item is rejected and the
		// result is empty.
		return System.Array.FindAll(items, item =>
		{
			foreach (var find_rule in m_item_find_rules)
			{
				if (find_rule.IsOK(item))
				{
					return true;
				}
			}
			return false;
		});
	}

}
