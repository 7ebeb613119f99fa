/*
 * Holds one league reward row as plain public fields, with no methods and no table class of its
 * own; the columns are those of LeagueRankingRewardElement minus its league and ranking modes.
 */
using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class LeagueGvRankingRewardElement
{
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
