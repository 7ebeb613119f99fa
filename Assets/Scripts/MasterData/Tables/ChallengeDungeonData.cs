using System;
using System.Collections.Generic;

/// <summary>GlobalResources.challeDungeonData: rows of ChallengeDungeonElement, found by the first column of the file.</summary>
public class ChallengeDungeonData : MasterTable<ChallengeDungeonData, ChallengeDungeonElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ChallengeDungeonElement
{
	public enum Category
	{
		ADVENTURE,
		BINGO,
		COOP,
		DRAGON,
		EVENT,
		FREE_MATCH,
		GUILD,
		INVADE,
		NONE,
		RAID,
		SOLO,
		SUDDEN,
		TOWER,
		TWOONE,
		TYPE1,
		VS,
	}

	public enum ConsumeType
	{
		DP,
		KEY_ITEM,
	}

	/// <summary>The day a dungeon opens on: DayOfWeek + 1 (Sunday is 1); NONE opens every day.</summary>
	public enum Week
	{
		NONE = 0,
		SUNDAY = 1,
		MONDAY = 2,
		TUESDAY = 3,
		WEDNESDAY = 4,
		THURSDAY = 5,
		FRIDAY = 6,
		SATURDAY = 7,
	}

	public int campaignId;
	public Category category;
	public ConsumeType consumeType;
	public System.DateTime dispEndDate;
	public string dispMessage;
	public System.DateTime dispStartDate;
	public bool disp_flg;
	public int dpMagnification;
	public int dungeon_id;
	public string dungeon_name;
	public System.DateTime endDate;
	public System.DateTime endDateTime;
	public string end_time;
	public string end_time_hm;
	public int expMagnification;
	public int hide;
	public bool isDailyQuest;
	public bool isGuerrillaRaidQuest;
	public bool isGuildOnly;
	public bool isPermitLocale;
	public bool isTimeLimitSet;
	public bool isWorldBossQuest;
	public bool isWorldQuest;
	public int jexpMagnification;
	/// <summary>Dungeons that must be cleared before this one opens (0 entries are ignored).</summary>
	public int[] key_dungeon_id = new int[0];
	public int key_item_no;
	public int limit_reincarnation_count_min;
	public int limit_time;
	public int lv_limit;
	public int moneyMagnification;
	public int open_fee;
	public int open_fee_scale;
	public int person_num;
	public bool pet_box_check;
	public string portal_effect_not_release;
	public string portal_effect_release;
	/// <summary>Where the exit portal of the reward room appears.</summary>
	public UnityEngine.Vector3 portal_pop_pos;
	public int shop_no;
	public bool show;
	public int special_trigger;
	public System.DateTime startDate;
	public System.DateTime startDateTime;
	public int start_floor_no;
	public string start_time;
	public string start_time_hm;
	public string supposition_inspection;
	public int use_dp;
	public Week week;
}
