using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomFacilityLevelUpData: rows of GuildRoomFacilityLevelUpElement, found by the first column of the file.</summary>
public class GuildRoomFacilityLevelUpData : MasterTable<GuildRoomFacilityLevelUpData, GuildRoomFacilityLevelUpElement>
{
	/// <summary>The highest level of a section's table that exp reaches; null when it reaches none.</summary>
	public GuildRoomFacilityLevelUpElement FindInExp(int section_id, int exp)
	{
		GuildRoomFacilityLevelUpElement best = null;
		foreach (GuildRoomFacilityLevelUpElement row in elements)
		{
			if (row.section_id == section_id && row.exp <= exp && (best == null || row.level > best.level))
			{
				best = row;
			}
		}
		return best;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomFacilityLevelUpElement
{
	public int section_count;
	/// <summary>Section table the row belongs to; exp is what the level needs.</summary>
	public int section_id;
	public int exp;
	public int level;
}
