using System;
using System.Collections.Generic;

/// <summary>GlobalResources.leagueRankingRewardData: rows of LeagueRankingRewardElement, found by the first column of the file.</summary>
public class LeagueRankingRewardData : MasterTable<LeagueRankingRewardData, LeagueRankingRewardElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public LeagueRankingRewardElement[] findArray(long key) { return FindKeyArray(key); }

	/// <summary>The rows of a league and ranking, in file order.</summary>
	public LeagueRankingRewardElement[] findArray(LeagueRankingRewardElement.LEAGUE_MODE league, LeagueRankingRewardElement.RANKING_MODE ranking)
	{
		return Array.FindAll(elements, r => r.league_mode == league && r.ranking_mode == ranking);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class LeagueRankingRewardElement
{
	public enum LEAGUE_MODE
	{
		PvP,
	}

	public enum RANKING_MODE
	{
		JOB,
		TOTAL,
	}

	public LEAGUE_MODE league_mode;
	public RANKING_MODE ranking_mode;
	public int gacha_ticket;
	public int gain_gp;
	public bool isGvReward;
	public bool isPvReward;
	public int item_id;
	public int item_num;
	public int need_point;
	public int reward_gain_gp;
	public int reward_item1_id;
	public int reward_item1_num;
	public int reward_item2_id;
	public int reward_item2_num;
	public int reward_item3_id;
	public int reward_item3_num;
	public int reward_item_id;
	public int reward_item_num;
	public int reward_max_rank;
	public int reward_min_rank;
	public int shop_coin;
}
