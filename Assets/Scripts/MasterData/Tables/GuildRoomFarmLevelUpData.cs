using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomFarmLevelUpData: rows of GuildRoomFarmLevelUpElement, found by the first column of the file.</summary>
public class GuildRoomFarmLevelUpData : MasterTable<GuildRoomFarmLevelUpData, GuildRoomFarmLevelUpElement>
{
	/// <summary>The highest level of a level-up table that exp reaches; null when it reaches none.</summary>
	public GuildRoomFarmLevelUpElement FindInExp(int table_no, int exp)
	{
		GuildRoomFarmLevelUpElement best = null;
		foreach (GuildRoomFarmLevelUpElement row in elements)
		{
			if (row.table_no == table_no && row.exp <= exp && (best == null || row.level > best.level))
			{
				best = row;
			}
		}
		return best;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomFarmLevelUpElement
{
	/// <summary>Level-up table the row belongs to (GuildRoomFacilityElement.level_up_table); exp is what the level needs.</summary>
	public int table_no;
	public int exp;
	public int level;
	/// <summary>Plots of each kind the level opens.</summary>
	public int section_count_field;
	public int section_count_fish;
	public int section_count_mine;
	public int section_count_tree;

	/// <summary>Plots of a kind (Farm_Kind) the level opens; 0 for other kinds.</summary>
	public int GetSectionCount(int farm_kind)
	{
		switch ((Farm_Kind)farm_kind)
		{
			case Farm_Kind.Farm: return section_count_field;
			case Farm_Kind.Fish: return section_count_fish;
			case Farm_Kind.Mine: return section_count_mine;
			case Farm_Kind.Tree: return section_count_tree;
		}
		return 0;
	}
}
