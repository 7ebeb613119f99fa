using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomFacilityData: rows of GuildRoomFacilityElement, found by the first column of the file.</summary>
public class GuildRoomFacilityData : MasterTable<GuildRoomFacilityData, GuildRoomFacilityElement>
{
	/// <summary>The section table (GuildRoomFacilityLevelUpData) of a facility's plot kind; 0 when there is none.</summary>
	public int GetSectionID(int facility_id, int farm_kind)
	{
		GuildRoomFacilityElement facility = find(facility_id);
		if (facility == null || facility.section_ids == null || farm_kind < 0 || farm_kind >= facility.section_ids.Length)
		{
			return 0;
		}
		return facility.section_ids[farm_kind];
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomFacilityElement
{
	public int id;
	public int cost;
	public string description;
	public bool is_permanent_open;
	public int level_up_table;
	public int max_rental_day;
	public int min_rental_day;
	public string name;
	public int type;
	/// <summary>Section table of each plot kind, indexed by Farm_Kind.</summary>
	public int[] section_ids = new int[0];

	/// <summary>The highest level of the facility's level-up table that exp reaches; null when it reaches none.</summary>
	public GuildRoomFarmLevelUpElement GetLevelUpTableInExp(int exp)
	{
		GuildRoomFarmLevelUpElement best = null;
		foreach (GuildRoomFarmLevelUpElement row in LevelUpRows())
		{
			if (row.exp <= exp && (best == null || row.level > best.level))
			{
				best = row;
			}
		}
		return best;
	}

	/// <summary>The row of a level in the facility's level-up table, or null.</summary>
	public GuildRoomFarmLevelUpElement GetLevelUpTableInLevel(int level)
	{
		return Array.Find(LevelUpRows(), row => row.level == level);
	}

	private GuildRoomFarmLevelUpElement[] LevelUpRows()
	{
		GuildRoomFarmLevelUpData data = GlobalResources.GLOBAL_RESOURCES.guildRoomFarmLevelUpData;
		return data == null ? new GuildRoomFarmLevelUpElement[0] : Array.FindAll(data.elements, row => row.table_no == level_up_table);
	}
}
