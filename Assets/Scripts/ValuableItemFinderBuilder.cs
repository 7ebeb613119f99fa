/*
 * Builds the finder that picks valuable items: CreateInstance makes an OR finder and
 * AddItemFindRule then adds six rules, so an item counts as valuable when any one of them matches.
 * ItemFinderDirector calls them in that order; calling AddItemFindRule first throws, because the
 * finder is still null.
 */
using UnityEngine;

/// <summary>
/// 貴重アイテムのリストを構築クラスクラス。
/// </summary>
public class ValuableItemFinderBuilder : ItemFinderBuilder
{
	ItemFinder m_item_finder;

	public ValuableItemFinderBuilder() : base()
	{
	}

	/// <summary>
	/// ItemFinderクラスのインスタンスを生成して、m_item_finderのプロパティに格納。
	/// </summary>
	public override void CreateInstance()
	{
		m_item_finder = new ItemFinderOr();
	}

	public override void AddItemFindRule()
	{
		// レア絞り込み条件。
		const byte rare_boundary_value = 3;
		// With OR matching, rarity 3 or more, or build level 2 or more, is enough on its own to
		// mark an item as valuable.
		var item_find_rule_rare = new ItemFindRuleRare(rare_boundary_value);
		m_item_finder.AddItemFindRule(item_find_rule_rare);

		// クエスト覚醒の絞り込み条件
		const int build_level_boundary_value = 2;
		var item_find_rule_build_level 
				= new ItemFindRuleBuildLevel(build_level_boundary_value);
		m_item_finder.AddItemFindRule(item_find_rule_build_level);

		// 覚醒の絞り込み条件。
		var item_find_rule_arousal = new ItemFindRuleArousal();
		m_item_finder.AddItemFindRule(item_find_rule_arousal);

		// 属性の存在の絞り込み条件。
		var item_find_rule_element = new ItemFindRuleElement();
		m_item_finder.AddItemFindRule(item_find_rule_element);

		// モンスタータイの絞り込み条件。
		var item_find_rule_monster_type = new ItemFindRuleMonsterType();
		m_item_finder.AddItemFindRule(item_find_rule_monster_type);

		// スロット装備の絞り込み条件。
		var item_find_rule_slot = new ItemFindRuleSlot();
		m_item_finder.AddItemFindRule(item_find_rule_slot);
	}

	/// <summary>
	/// インスタンスのGetter。
	/// </summary>
	public override ItemFinder item_finder
	{
		get
		{
			return m_item_finder;
		}
	}
}
