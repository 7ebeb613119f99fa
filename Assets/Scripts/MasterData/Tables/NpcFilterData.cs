using System;
using System.Collections.Generic;

/// <summary>GlobalResources.npcFilterData: rows of NpcFilterElement, found by the first column of the file.</summary>
public class NpcFilterData : MasterTable<NpcFilterData, NpcFilterElement>
{
	/// <summary>Whether a player of this rank, reincarnation count and level sees the NPC (no row: always).</summary>
	public bool IsDisplay(long npcNo, long wvwRank, long reincarnationCount, long level)
	{
		NpcFilterElement row = find(npcNo);
		return row == null || (wvwRank >= row.min_wvw_rank && reincarnationCount >= row.min_reincarnation_count && level >= row.min_level);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class NpcFilterElement
{
	public int min_wvw_rank;
	public int min_reincarnation_count;
	public int min_level;
}
