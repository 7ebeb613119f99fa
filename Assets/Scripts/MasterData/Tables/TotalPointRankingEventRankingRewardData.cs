using System;
using System.Collections.Generic;

/// <summary>GlobalResources.totalPointRankingEventRankingRewardData: rows of TotalPointRankingEventRankingRewardElement, found by the first column of the file.</summary>
public class TotalPointRankingEventRankingRewardData : MasterTable<TotalPointRankingEventRankingRewardData, TotalPointRankingEventRankingRewardElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public TotalPointRankingEventRankingRewardElement[] findArray(long key) { return FindKeyArray(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TotalPointRankingEventRankingRewardElement
{
	public int[] rewardItem;
	public int[] rewardItemNum;
	public int rewardMaxRank;
	public int rewardMinRank;
	public int rewardPoint;
	public int rewardShopCoin;
}
