using System;
using System.Collections.Generic;

/// <summary>GlobalResources.technicalBattleRankingRewardData: rows of TechnicalBattleRankingRewardElement, found by the first column of the file.</summary>
public class TechnicalBattleRankingRewardData : MasterTable<TechnicalBattleRankingRewardData, TechnicalBattleRankingRewardElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TechnicalBattleRankingRewardElement
{
	/// <summary>itemCnt of itemId for the ranks minRank to maxRank.</summary>
	public class RankingReward
	{
		public int reward_item_no;
		public int minRank;
		public int maxRank;
		public int itemId;
		public int itemCnt;
	}

	public RankingReward[] rewardList = new RankingReward[0];
}
