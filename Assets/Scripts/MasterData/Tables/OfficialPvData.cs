using System;
using System.Collections.Generic;

/// <summary>GlobalResources.officialPvData: rows of OfficialPvElement, found by the first column of the file.</summary>
public class OfficialPvData : MasterTable<OfficialPvData, OfficialPvElement>
{
	/// <summary>The tournaments whose winners' icons are shown at the time.</summary>
	public OfficialPvElement[] GetTournamentIconPeriod(DateTime now)
	{
		return Array.FindAll(elements, e => e.icon_start_date <= now && now < e.icon_end_date);
	}

	/// <summary>The tournaments held at the time by one of the shops (the NPC's shop numbers).</summary>
	public OfficialPvElement[] GetTournamentsBeingHeld(DateTime now, int[] shopNos)
	{
		return Array.FindAll(elements, e => e.tournament_start_date <= now && now < e.tournament_end_date && Array.IndexOf(shopNos, e.shop_no) >= 0);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class OfficialPvElement
{
	public class BattlePointReward
	{
		public int reward_item_no;
		/// <summary>Battle points that earn reward_item_num of reward_item_no.</summary>
		public int need_battle_point;
		public int reward_item_num;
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

	public BattlePointReward[] battle_point_rewards;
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
	public RankingReward[] ranking_rewards;
	public System.DateTime tournament_end_date;
	public string tournament_name;
	public int tournament_no;
	public System.DateTime tournament_start_date;
	public TournamentType tournament_type;
	/// <summary>Shop (NPC) that holds the tournament.</summary>
	public int shop_no;
	/// <summary>Period in which the winners' icons are shown.</summary>
	public System.DateTime icon_start_date;
	public System.DateTime icon_end_date;

	/// <summary>A knockout: its places follow the bracket.</summary>
	public bool IsTournament
	{
		get { return tournament_type == TournamentType.KNOCKOUT; }
	}

	/// <summary>Entry is limited by level (a lower or upper limit is set).</summary>
	public bool IsLimitSetting()
	{
		return limit_level_lower > 0 || limit_level_upper > 0;
	}
}
