using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRankUpData: rows of GuildRankUpElement, found by the first column of the file (the guild level).</summary>
public class GuildRankUpData : MasterTable<GuildRankUpData, GuildRankUpElement>
{
	/// <summary>
	/// The wording of reaching a level: the string table key of its text and the guild skills
	/// it names. Both stay as given when the level has no row.
	/// </summary>
	public void find_WordingInfo(int level, ref string table_name, ref int[] skill_array)
	{
		GuildRankUpElement element = find(level);
		if (element == null)
		{
			return;
		}
		table_name = element.wording_table_name;
		skill_array = element.wording_skill_array;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRankUpElement
{
	public int level;
	/// <summary>String table key of the text shown on reaching the level.</summary>
	public string wording_table_name;
	/// <summary>Guild skills the text lists.</summary>
	public int[] wording_skill_array;
}
