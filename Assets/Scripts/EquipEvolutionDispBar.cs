/*
 * Prepares an item bar with a rank icon, a hidden element icon and a fresh item icon.
 */
using UnityEngine;

public class EquipEvolutionDispBar : ItemBarBase
{
	protected override void Awake()
	{
		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
		m_ElementIcon.enabled = false;
		itemIcon = ItemIcon.Create(m_ItemIconRoot.transform);
	}

	protected override void Update()
	{
	}

	protected override void Start()
	{
	}
}
