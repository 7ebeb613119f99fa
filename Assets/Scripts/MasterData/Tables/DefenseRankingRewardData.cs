using System;
using System.Collections.Generic;

/// <summary>GlobalResources.defenseRankingRewardData: rows of DefenseRankingRewardElement, found by the first column of the file.</summary>
public class DefenseRankingRewardData : MasterTable<DefenseRankingRewardData, DefenseRankingRewardElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public DefenseRankingRewardElement[] findArray(long key) { return FindKeyArray(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class DefenseRankingRewardElement
{
	public int[] item;
	public int[] item_num;
	public int reward_max_rank;
	public int reward_min_rank;
}
