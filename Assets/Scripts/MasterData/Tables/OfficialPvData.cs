using System;
using System.Collections.Generic;

/// <summary>GlobalResources.officialPvData: rows of OfficialPvElement, found by the first column of the file.</summary>
public class OfficialPvData : MasterTable<OfficialPvData, OfficialPvElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class OfficialPvElement
{
	public class BattlePointReward
	{
		public int reward_item_no;
	}

	/// <summary>reward_item_num of reward_item_no for the ranks lank_upper_limit (best) to lank_lower_limit.</summary>
	public class RankingReward
	{
		public int reward_item_no;
		public int reward_item_num;
		public int lank_upper_limit;
		public int lank_lower_limit;
	}

	public enum TournamentType
	{
		CLAN,
		CombinedOrigin,
		FINAL,
		GUILD,
		GUILD_FINAL,
		GUILD_QUALIFYING,
		Guild,
		GvG,
		INDIVIDUAL,
		KNOCKOUT,
		PERSONAL_BATTLE,
		PRELIMINARY,
		PREVIOUS,
		PRIZE,
		QUALIFYING,
		Qualifying,
		SingleOrigin,
		TEAM,
		TEAM_BATTLE,
		TOURNAMENT_F_1,
		TOURNAMENT_F_2,
		Team,
		TeamRanking,
		Tournament,
		Tournament_315,
		Tournament_630,
		WORLD,
		default_01,
		guild,
		guild_team,
		kill_number,
		personal,
		team,
		tower,
		win_rate,
	}

	public int battle_point_rewards;
	public string entry_description;
	public string finalselection_description;
	public System.DateTime finalselection_end_date;
	public int finalselection_rule_no;
	public System.DateTime finalselection_start_date;
	public int limit_level_lower;
	public int limit_level_upper;
	public string qualifying_description;
	public System.DateTime qualifying_end_date;
	public int qualifying_rule_no;
	public System.DateTime qualifying_start_date;
	public int ranking_rewards;
	public System.DateTime tournament_end_date;
	public string tournament_name;
	public string tournament_no;
	public System.DateTime tournament_start_date;
	public string tournament_type;
}
