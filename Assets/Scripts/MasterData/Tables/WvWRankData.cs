using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwRankData: rows of WvWRankElement, found by the first column of the file.</summary>
public class WvWRankData : MasterTable<WvWRankData, WvWRankElement>
{
	/// <summary>The default rank is the row with RankId 0.</summary>
	public bool IsDefault(long rankId)
	{
		return rankId == 0;
	}

	public WvWRankElement GetOrDefault(long rankId)
	{
		return find(rankId) ?? find(0);
	}

	/// <summary>The next rank's id (the rank after it in the file), or the same id at the top.</summary>
	public int GetNextRank(long rankId)
	{
		int at = Array.FindIndex(elements, row => row.RankId == rankId);
		return at >= 0 && at + 1 < elements.Length ? elements[at + 1].RankId : (int)rankId;
	}

	public WvWRankElement[] GetElementsExceptDetault()
	{
		return Array.FindAll(elements, row => !IsDefault(row.RankId));
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWRankElement
{
	public int CostCrystal;
	public int DefeatPlayerCount;
	public int DestroyCoreCount;
	public int DestroyObeliskCount;
	public string Name;
	public int PlayTime;
	public int RankCondition;
	public int RankId;
}
