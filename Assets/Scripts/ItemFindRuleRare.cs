/*
 * Matches items whose master-data rarity is at or above a boundary, 3 by default, looking the item
 * up by its number in the global item data on every check.
 */
using UnityEngine;

/// <summary>
/// レアで絞り込む為の検索条件クラス。
/// </summary>
public class ItemFindRuleRare : ItemFindRule
{
	private byte m_rare_boundary = 3;

	public ItemFindRuleRare() : base()
	{
	}
	public ItemFindRuleRare(byte rare_boundary) : this()
	{
		m_rare_boundary = rare_boundary;
	}
	/// <summary>
	/// 与えられたItemInfo情報のレアが指定した値以上なのかを返す。
	/// </summary>
	/// <param name="item"></param>
	public override bool IsOK(FullItemInfo item)
	{
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.item_no);
		if (itemElement != null)
		{
			return itemElement.rare >= m_rare_boundary;
		}
		// An item number with no master entry never matches, whatever the boundary is.
		return false;
	}
	public byte rare_boundary
	{
		set
		{
			m_rare_boundary = value;
		}
	}
}
