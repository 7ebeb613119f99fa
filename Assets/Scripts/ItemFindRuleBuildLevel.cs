/*
 * Matches items whose build level is at or above a boundary that defaults to 2 and can be changed
 * through the constructor or the write-only property; the comparison is inclusive, so boundary 2
 * accepts level 2.
 */
using UnityEngine;

/// <summary>
/// ビルドレベルで絞り込む為の検索条件クラス。
/// </summary>
public class ItemFindRuleBuildLevel : ItemFindRule
{
	private int m_build_level_boundary = 2;

	public ItemFindRuleBuildLevel() : base()
	{
	}
	public ItemFindRuleBuildLevel(int build_level_boundary) : this()
	{
		m_build_level_boundary = build_level_boundary;
	}
	/// <summary>
	/// 与えられたItemInfo情報のビルドレベルが指定した値以上なのかを返す。
	/// </summary>
	/// <param name="item"></param>
	public override bool IsOK(FullItemInfo item)
	{
		return item.build_lv >= m_build_level_boundary;
	}
	public int build_level_boundary
	{
		set
		{
			m_build_level_boundary = value;
		}
	}
}
