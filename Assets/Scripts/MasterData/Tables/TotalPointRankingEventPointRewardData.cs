using System;
using System.Collections.Generic;

/// <summary>GlobalResources.totalPointRankingEventPointRewardData: rows of TotalPointRankingEventPointRewardElement, found by the first column of the file.</summary>
public class TotalPointRankingEventPointRewardData : MasterTable<TotalPointRankingEventPointRewardData, TotalPointRankingEventPointRewardElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public TotalPointRankingEventPointRewardElement[] findArray(long key) { return FindKeyArray(key); }

	/// <summary>The next point reward of an event (rows keyed by event id): the lowest rewardPoint above point; null when none is left.</summary>
	public TotalPointRankingEventPointRewardElement findNext(int point, int event_id)
	{
		TotalPointRankingEventPointRewardElement next = null;
		foreach (TotalPointRankingEventPointRewardElement element in FindKeyArray(event_id))
		{
			if (element.rewardPoint > point && (next == null || element.rewardPoint < next.rewardPoint))
			{
				next = element;
			}
		}
		return next;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TotalPointRankingEventPointRewardElement
{
	public int[] rewardItem;
	public int[] rewardItemNum;
	public int rewardMaxRank;
	public int rewardMinRank;
	public int rewardPoint;
	public int rewardShopCoin;
}
