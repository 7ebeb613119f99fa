using System;
using System.Collections.Generic;

/// <summary>GlobalResources.technicalBattleData: rows of TechnicalBattleElement, found by the first column of the file.</summary>
public class TechnicalBattleData : MasterTable<TechnicalBattleData, TechnicalBattleElement>
{
	/// <summary>The dungeons open at time (startDate to endDate).</summary>
	public List<TechnicalBattleElement> FindAll(DateTime time)
	{
		return FindAll(e => e.startDate <= time && time < e.endDate);
	}

	/// <summary>The dungeons of the course and type open at time (startDate to endDate).</summary>
	public List<TechnicalBattleElement> GetList(TechnicalBattleElement.Course course, TechnicalBattleElement.Type type, DateTime time)
	{
		return FindAll(e => e.course == (int)course && e.type == (int)type && e.startDate <= time && time < e.endDate);
	}

	/// <summary>The dungeons of the course and type whose ranking runs at time (startDateTime to endDateTime).</summary>
	public List<TechnicalBattleElement> GetListForThisWeekRanking(TechnicalBattleElement.Course course, TechnicalBattleElement.Type type, DateTime time)
	{
		return FindAll(e => e.course == (int)course && e.type == (int)type && e.startDateTime <= time && time < e.endDateTime);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TechnicalBattleElement
{
	// The room making menu's rules come first, in the order its rule button steps through them (modulo 5, None skipped).
	public enum Type
	{
		None,
		Time,
		Score,
		Invincible,
		SURVIVAL,
		COMBO_RUN,
		EVERYTIME,
		KILLER,
		MULTI,
		Pursuit,
		QUICK_RUN,
		SINGLE,
		Speed,
		TotalDamage,
		TotalHeal,
		grade_rank_normal_first,
		grade_rank_wm_first,
		grade_rank_wm_second,
	}

	public enum ConsumeType
	{
		Agreement,
		ENTER,
	}

	// The room making menu's courses come first, in the order its course button steps through them (modulo 4, None skipped).
	public enum Course
	{
		None,
		Easy,
		Raid,
		Extreme,
		Advance,
		BATTLE_ROYAL,
		Demon,
		GUILD,
		Light,
		NORMAL,
		PARTY,
		SINGLE,
		SPECIAL,
	}

	public int campaignId;
	public ConsumeType consumeType;
	public int cost_dp;
	public int course;
	public int courses;
	public string description;
	/// <summary>Dungeon number the clear records are kept under.</summary>
	public int disp_dungeon_id;
	public System.DateTime dispEndDate;
	public System.DateTime dispStartDate;
	public bool disp_flg;
	public int dpMagnification;
	public System.DateTime endDate;
	public System.DateTime endDateTime;
	public int expMagnification;
	public int id;
	public bool isDailyQuest;
	public bool isGuerrillaRaidQuest;
	public bool isMultiRush;
	public bool isPermitLocale;
	public bool isTimeLimitSet;
	public bool isWorldBossQuest;
	public bool isWorldQuest;
	public int jexpMagnification;
	public int key_Item;
	public int limit_reincarnation_count_min;
	public int limit_time;
	public int lv_limit;
	public int map_no;
	public int moneyMagnification;
	public string name;
	public int participationNum;
	public int shop_no;
	public int special_trigger;
	public System.DateTime startDate;
	public System.DateTime startDateTime;
	public string supposition_inspection;
	public int type;

	/// <summary>A course played by a party.</summary>
	public bool isMultiCourse
	{
		get { return course == (int)Course.PARTY; }
	}

	/// <summary>A course played by a guild.</summary>
	public bool isGuildCourse
	{
		get { return course == (int)Course.GUILD; }
	}
}
