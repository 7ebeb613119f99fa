using System;
using System.Collections.Generic;

/// <summary>GlobalResources.questData: rows of QuestElement, found by the first column of the file.</summary>
public class QuestData : MasterTable<QuestData, QuestElement>
{
	public IEnumerable<QuestElement> GetEnumerable()
	{
		return elements;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class QuestElement
{
	public enum QUEST_CATEGORY_TYPE
	{
		COLLECT_ITEM,
		DEFEAT_AND_COLLECT,
		DEFEAT_COUNT,
		ENCOUNTER,
		HUNT,
		SPECIAL_DEFEAT,
	}

	public enum QUEST_KIND
	{
		ACHIEVEMENT,
		AND,
		CLEAR,
		COLLECT,
		DEFEAT,
		DEFEAT_COLLECT,
		JOINED,
		NOT,
		OR,
		SPECIAL_DEFEAT,
	}

	public int AutoAcceptQuestID;
	public bool HasTransferMap;
	public int accept_npc;
	public int campaignId;
	public int castData;
	public int category;
	public int dailyBossData;
	public int defeat_field_no;
	public System.DateTime dispEndDate;
	public System.DateTime dispStartDate;
	public bool disp_flg;
	public int dpMagnification;
	public System.DateTime endDate;
	public System.DateTime endDateTime;
	public int estimatedCost;
	public int expMagnification;
	public byte[] feature_nos;
	public string genre;
	public int graid_capacity;
	public int graid_max_lv;
	public int graid_min_lv;
	public UnityEngine.Vector3 graid_next_portalPos;
	public int graid_next_quest;
	public bool isAccountQuest;
	public bool isCollectKind;
	public bool isDailyQuest;
	public bool isEventColQuest;
	public bool isEventQuest;
	public bool isEventSplDefQuest;
	public bool isFeatureCheck;
	public bool isGuerrillaRaidLimitQuest;
	public bool isGuerrillaRaidQuest;
	public bool isItemUseQuest;
	public bool isNormalQuest;
	public bool isPermitLocale;
	public bool isRepeatType;
	public bool isSpecialDefeatKind;
	public bool isTimeLimitSet;
	public bool isWorldBossQuest;
	public bool isWorldQuest;
	public bool is_job_master;
	public bool is_rein_job;
	public int[] item_rates;
	public int jexpMagnification;
	public int level_upper_limit;
	public int limit_reincarnation_count_min;
	public int mapBossData;
	public int moneyMagnification;
	public int open_item_id;
	public UnityEngine.Vector3 portalPos;
	public int quest_id;
	public int quest_kind;
	public string quest_name;
	public QuestRankingReward rankingReward = new QuestRankingReward();
	public int rewardGachaTicket;
	public QuestRewardItemInfo rewardItem1 = new QuestRewardItemInfo();
	public QuestRewardItemInfo rewardItem2 = new QuestRewardItemInfo();
	public QuestRewardItemInfo rewardItem3 = new QuestRewardItemInfo();
	public int rewardShopCoin;
	public int shop_no;
	public int special_defeat_field_no;
	public int special_trigger;
	public System.DateTime startDate;
	public System.DateTime startDateTime;
	public QuestTargetInfo targetItem1 = new QuestTargetInfo();
	public QuestTargetInfo targetItem2 = new QuestTargetInfo();
	public QuestTargetInfo targetItem3 = new QuestTargetInfo();
	public QuestTargetInfo targetMob1 = new QuestTargetInfo();
	public QuestTargetInfo targetMob2 = new QuestTargetInfo();
	public QuestTargetInfo targetMob3 = new QuestTargetInfo();
	public int target_items;
	public int transferMap;
	public int trig_item_id;
	public int trig_item_num;
	public int trig_lv;
	public int trig_quest_id1;
	public int trig_quest_id2;
	public int trig_quest_id3;
	public int world_start_num;
	/// <summary>Map the quest's battle takes place on (guerrilla, limited and world boss quests).</summary>
	public int mapCode;
	/// <summary>0: the quest is done once; otherwise it can be taken again.</summary>
	public int interval;
	public int costDP;
	/// <summary>Text of the recommended level; empty hides it.</summary>
	public string recommend_Level;
	/// <summary>Field to go back to from the quest's map; 0: none.</summary>
	public int returnMap;
	public bool isEnableOpenQuest;
	public bool CanSuspendManually;

	/// <summary>The quest's number (quest_id).</summary>
	public int questCode
	{
		get { return quest_id; }
	}

	public bool HasReturnMap
	{
		get { return returnMap != 0; }
	}

	/// <summary>Whether a character of the feature (job) number may take the quest.</summary>
	public bool checkFeature(int featureNo)
	{
		return feature_nos != null && Array.IndexOf(feature_nos, (byte)featureNo) >= 0;
	}

	public bool IsRaid()
	{
		return isGuerrillaRaidQuest;
	}

	public bool IsWorldBoss()
	{
		return isWorldBossQuest;
	}
}

/// <summary>The reward of a quest's ranking (columns rankingReward.itemID, rankingReward.num).</summary>
public class QuestRankingReward
{
	public int itemID;
	public int num;
}
