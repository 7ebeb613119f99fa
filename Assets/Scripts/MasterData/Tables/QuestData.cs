using System;
using System.Collections.Generic;

/// <summary>GlobalResources.questData: rows of QuestElement, found by the first column of the file.</summary>
public class QuestData : MasterTable<QuestData, QuestElement>
{
	/// <summary>Every quest with its quest id, in table order.</summary>
	public IEnumerable<KeyValuePair<int, QuestElement>> GetEnumerable()
	{
		foreach (QuestElement quest in elements)
		{
			yield return new KeyValuePair<int, QuestElement>(quest.quest_id, quest);
		}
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
		/// <summary>Reach a place (progress is kept by the server as graid_quest_progress).</summary>
		ARRIVE,
		/// <summary>Hand items over (the collect items are given up at the report).</summary>
		DELIVER,
	}

	public int AutoAcceptQuestID;
	public bool HasTransferMap;
	public int accept_npc;
	public int campaignId;
	/// <summary>State the server sends about the quest (empty until it is sent).</summary>
	public QuestCastData castData = new QuestCastData();
	public int category;
	/// <summary>The daily boss state of a world boss quest (null: not a daily boss).</summary>
	public QuestDailyBossData dailyBossData;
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
	/// <summary>The map boss state of a world boss quest (null: not a map boss).</summary>
	public QuestMapBossData mapBossData;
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
	/// <summary>The items the quest asks for, in slot order (targetItem1..3).</summary>
	public QuestTargetInfo[] target_items = new QuestTargetInfo[0];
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
	/// <summary>Experience, job experience and money the quest rewards (a range when min differs from max).</summary>
	public int rewardExpMin;
	public int rewardExpMax;
	public int rewardJexpMin;
	public int rewardJexpMax;
	public int rewardMoneyMin;
	public int rewardMoneyMax;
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

	/// <summary>Open type names of the quest (OpenTypeFlag names joined by ','; empty: none).</summary>
	public string openType;
	/// <summary>Defend-report quests of the rebellion event (reported where they are defended, not at the NPC).</summary>
	public bool isDefendReportRebellion;
	/// <summary>Raid quests fought player against player.</summary>
	public bool isPvPRaidQuest;
	/// <summary>The event side of the quest (columns eventQuestData.*).</summary>
	public EventQuestData eventQuestData = new EventQuestData();
	/// <summary>Item the quest's clear lets the player evolve with (0: none).</summary>
	public int evolution_id;
	/// <summary>Item of the quest's evolution dungeon (0: none).</summary>
	public int levolution_dungeon_id;
	/// <summary>Set once the quest's first clear has been taken on this client.</summary>
	public bool isFirstCleared;

	/// <summary>The quest's master data: the row itself.</summary>
	public QuestElement QuestData
	{
		get { return this; }
	}

	public QuestElement GetQuestData()
	{
		return this;
	}

	public EventQuestData GetEventQuestData()
	{
		return eventQuestData;
	}

	/// <summary>Raid quests whose number of joined players is polled (guerrilla raid limit quests).</summary>
	public bool IsRaidJoin()
	{
		return isGuerrillaRaidLimitQuest;
	}

	public bool IsDefendReportRebellion()
	{
		return isDefendReportRebellion;
	}

	public bool IsPvPRaid()
	{
		return isPvPRaidQuest;
	}

	/// <summary>Whether the quest's open type names hold the type.</summary>
	public bool IsOpenType(OpenType type)
	{
		return (EnumMaster<OpenTypeFlag>.Parse(openType) & (OpenTypeFlag)type) != 0;
	}

	/// <summary>Marks the first clear of the quest as taken.</summary>
	public void ClearFirst()
	{
		isFirstCleared = true;
	}
}

/// <summary>State of the quest the server sends with it.</summary>
public class QuestCastData
{
	/// <summary>Whether the player may still join the raid.</summary>
	public bool IsRaidJoin;
}

/// <summary>Open and close time of a quest.</summary>
public class QuestOpenSchedule
{
	public System.DateTime start_at;
	public System.DateTime end_at;
}

/// <summary>A map boss: when it is out and whether the player has defeated it.</summary>
public class QuestMapBossData
{
	public QuestOpenSchedule openSchedule = new QuestOpenSchedule();
	public Constant.MapBossBadge badge;
}

/// <summary>A daily boss: whether all its fights of the day are done and whether the player has defeated it.</summary>
public class QuestDailyBossData
{
	/// <summary>0 while fights remain; otherwise the day's fights are all done.</summary>
	public int allTimeComplete;
	public Constant.MapBossBadge badge;
}

/// <summary>The event side of a quest.</summary>
public class EventQuestData
{
	/// <summary>Number of raid clears the event asks for (text, as the event table keeps its counts).</summary>
	public string raidTotal;
}

/// <summary>The reward of a quest's ranking (columns rankingReward.itemID, rankingReward.num).</summary>
public class QuestRankingReward
{
	public int itemID;
	public int num;
}
